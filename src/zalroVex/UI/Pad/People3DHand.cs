/*
 * Shows one wrist angle on a 3D gauge. A static pole stays in place while a moving pole is rotated
 * by setRadialDeviation. Two TextMesh labels show the angle in degrees with a letter for the
 * direction, or "0°" on the static label when the angle is zero. The letter and sign rules depend
 * on wristHandType, and for two of the types on whether the hand is the right one. Colours follow
 * the skin setting: they are applied once at Start and again on each "m_evt_skincolor_changed"
 * message. Start also sizes the cylinders of the main poles by type.
 */
using UnityEngine;
using System;
using zalroVex.UI.Pad;
using Client.Skin;


namespace zalroVex.UI.Pad
{
    public class People3DHand : MonoBehaviour
    {
        /// <summary>
        /// This holds the moving label's starting local Z angle, captured in Start before any
        /// rotation. ModifyRotation offsets from it, so repeated calls do not add up.
        /// </summary>
        public float originalZRotaionX;
        public WritstHandType wristHandType;

        [SerializeField]
        private GameObject staticPole;

        [SerializeField]
        private GameObject staticPole2;

        [SerializeField]
        private GameObject movePole;
        [SerializeField]
        private GameObject movePole2;

        [SerializeField]
        private TextMesh moveText;

        [SerializeField]
        private TextMesh staticText;
        void Start()
        {
            // The listener is registered first, then the handler is called directly so that the
            // first colours match the current skin.
            Client.Utils.Messenger.AddListener("m_evt_skincolor_changed", OnSkinSettingChange);
            staticText.text = string.Empty;
            moveText.text = string.Empty;
            originalZRotaionX = moveText.transform.localEulerAngles.z;
            OnSkinSettingChange();

            Vector3 scaleVector = Vector3.zero;
            // RadialUlnar gets a longer Y scale (0.1) than the other types (0.07). Only the
            // "Cylinder" children of staticPole and movePole are scaled; the second poles are left
            // as they are.
            if (wristHandType == WritstHandType.RadialUlnar)
            {
                scaleVector = new Vector3(0.003f, 0.1f, 0.003f);
            }
            else
            {
                scaleVector = new Vector3(0.003f, 0.07f, 0.003f);
            }
            staticPole.transform.FindChild("Cylinder").transform.localScale = scaleVector;
            movePole.transform.FindChild("Cylinder").transform.localScale = scaleVector;
        }

        void OnSkinSettingChange()
        {
            // Any exception, such as a missing child or renderer, is logged. The colour steps
            // after the failing one are then skipped.
            try
            {

                Color green = new Color(0.13333334f, 0.73333335f, 0.30588236f, 1f);
                Color darkGreen = new Color(0.08627451f, 0.42745098f, 0.18431373f, 1f);
                Color orange = new Color(0.0627451f, 0.30980393f, 0.13333334f, 1f);// 檔杆顏色
                // The Normal skin uses green for labels and poles. Any other skin uses darkGreen
                // for labels and the orange colour for poles.
                staticText.color = SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal ? green : darkGreen;
                moveText.color = SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal ? green : darkGreen;

                // Reading Renderer.materials gives this renderer its own material instances, so
                // the colour change does not touch the shared asset. DontSave keeps that instance
                // out of saved scenes.
                Material staticColor = staticPole.transform.FindChild("Cylinder").gameObject.GetComponent<MeshRenderer>().materials[0];
                staticColor.color = SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal ? green : orange;
                staticColor.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
                // The second poles are optional and are coloured through their own renderer, not
                // through a "Cylinder" child.
                if (staticPole2)
                {
                    Material staticColor2 = staticPole2.gameObject.GetComponent<MeshRenderer>().materials[0];
                    staticColor2.color = SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal ? green : orange;
                    staticColor2.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
                }

                Material moveColor = movePole.transform.FindChild("Cylinder").gameObject.GetComponent<MeshRenderer>().materials[0];
                moveColor.color = SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal ? green : orange;
                moveColor.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;

                if (movePole2)
                {
                    Material moveColor2 = movePole2.gameObject.GetComponent<MeshRenderer>().materials[0];
                    moveColor2.color = SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal ? green : orange;
                    moveColor2.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.ToString());
            }
        }


        void Update()
        {
        }

        /// <summary>
        /// Both branches keep the label's X and Y and set Z to the original angle plus value. Types
        /// outside these three leave the label unrotated.
        /// </summary>
        void ModifyRotation(float value)
        {
            Vector3 temp = moveText.transform.localEulerAngles;

            if (wristHandType == WritstHandType.FlexionExtesion
                || wristHandType == WritstHandType.SupiPronation)
            {
                this.moveText.transform.localRotation = Quaternion.Euler(new Vector3(temp.x, temp.y, originalZRotaionX + value));
            }
            else if (wristHandType == WritstHandType.RadialUlnar)
            {
                this.moveText.transform.localRotation = Quaternion.Euler(new Vector3(temp.x, temp.y, originalZRotaionX + value));
            }
        }

        public void setRadialDeviation(float value, bool isRight = true)
        {
            // Rounding comes first, so 0.4 shows "0°" on the static label and 2.6 shows "3°".
            value = Mathf.RoundToInt(value);
            // A type outside the three cases leaves the poles and labels unchanged.
            switch (wristHandType)
            {
                case WritstHandType.RadialUlnar:
                    // RadialUlnar negates the angle for the pole and the label. For example, 15
                    // turns the pole to Z −15 and reads "15° R", and −15 reads "15° U".
                    this.movePole.transform.localEulerAngles = new Vector3(0, 0, -value);
                    ModifyRotation(-value);
                    // After each case exactly one label holds text. A non-zero angle goes on the
                    // moving label with its letter; zero clears it and puts "0°" on the static
                    // label.
                    if (value > 0)
                    {
                        this.moveText.text = Mathf.Abs(value) + "° R";
                        this.staticText.text = string.Empty;
                    }
                    else if (value < 0)
                    {
                        this.moveText.text = Mathf.Abs(value) + "° U";
                        this.staticText.text = string.Empty;
                    }
                    else
                    {
                        this.moveText.text = string.Empty;
                        this.staticText.text = "0°";
                    }
                    break;
                case WritstHandType.FlexionExtesion:
                    // FlexionExtension uses the angle unnegated. With isRight true, positive reads
                    // F and negative reads E. With isRight false the letters swap, so 20 reads
                    // "20° E".
                    this.movePole.transform.localEulerAngles = new Vector3(0, 0, value);
                    ModifyRotation(value);
                    if (isRight == true)
                    {
                        if (value > 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° F";
                            this.staticText.text = string.Empty;
                        }
                        else if (value < 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° E";
                            this.staticText.text = string.Empty;
                        }
                        else
                        {
                            this.moveText.text = string.Empty;
                            this.staticText.text = "0°";
                        }
                    }
                    else
                    {
                        if (value > 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° E";
                            this.staticText.text = string.Empty;
                        }
                        else if (value < 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° F";
                            this.staticText.text = string.Empty;
                        }
                        else
                        {
                            this.moveText.text = string.Empty;
                            this.staticText.text = "0°";
                        }
                    }

                    break;
                case WritstHandType.SupiPronation:
                    // SupiPronation follows the same sign handling with P and S. With isRight true
                    // positive reads P; with isRight false positive reads S.
                    this.movePole.transform.localEulerAngles = new Vector3(0, 0, value);
                    ModifyRotation(value);
                    if (isRight == true)
                    {
                        if (value > 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° P";
                            this.staticText.text = string.Empty;
                        }
                        else if (value < 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° S";
                            this.staticText.text = string.Empty;
                        }
                        else
                        {
                            this.moveText.text = string.Empty;
                            this.staticText.text = "0°";
                        }
                    }
                    else
                    {
                        if (value > 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° S";
                            this.staticText.text = string.Empty;
                        }
                        else if (value < 0)
                        {
                            this.moveText.text = Mathf.Abs(value) + "° P";
                            this.staticText.text = string.Empty;
                        }
                        else
                        {
                            this.moveText.text = string.Empty;
                            this.staticText.text = "0°";
                        }

                    }
                    break;
            }
        }
    }
}
