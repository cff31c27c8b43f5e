/*
 * One editable min/max row for a training target: two integer input fields, each with an optional
 * sign toggle. Init stores the position and object state, looks up the default range in
 * TableTrainConfig, and fills the fields and sign labels. For rotation and tilt states the fields
 * hold magnitudes and the labels C/O, B/F or A/T carry the direction; other states show signed
 * numbers with the toggles hidden. CheckDatAvalidity later validates the typed text, puts the sign
 * back and writes the range into TrainActionModel. A messenger event locks and grays the row while
 * the player's train state is Play.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.TableConversion;
using System;
using Com.Torvafen.ZalroVexPro.Model;
using Client.Utils;
using Client;
using Client.Skin;
using zalroVex.Utls;
using zalroVex.Graph;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// Init must run before the sign handlers or CheckDatAvalidity, because both branch on
    /// CurrentTrainObjectState, which otherwise keeps the enum's zero value.
    /// </summary>
    public class TrainSectionInputItem : MonoBehaviour
    {
        /// <summary>
        /// 案例名称文本
        /// </summary>
        public Text trainText;

        /// <summary>
        /// 最小值输入框
        /// </summary>
        public InputField minInputField;

        /// <summary>
        /// 最小值单位文本
        /// </summary>
        public Text minText;

        /// <summary>
        /// 最小值坐标系符号切换
        /// </summary>
        public Toggle minSignToggle;
        /// <summary>
        /// Background of the min sign toggle; it is recolored only by SetConditionSkinGrayed.
        /// </summary>
        public Image minSignBg;
        /// <summary>
        /// 最小值坐标系符号显示
        /// </summary>
        public Text minSignText;

        /// <summary>
        /// 最大值输入框
        /// </summary>
        public InputField maxInputField;

        /// <summary>
        /// 最大值单位文本
        /// </summary>
        public Text maxText;

        /// <summary>
        /// 最大值坐标系符号切换
        /// </summary>
        public Toggle maxSignToggle;
        /// <summary>
        /// Background of the max sign toggle, recolored together with minSignBg.
        /// </summary>
        public Image maxSignBg;

        /// <summary>
        /// 最大值坐标系符号显示
        /// </summary>
        public Text maxSignText;

        /// <summary>
        /// 挥杆状态
        /// </summary>
        TrainPositionState CurrentPositionState;

        /// <summary>
        /// 数据类型
        /// </summary>
        TrainObjectState CurrentTrainObjectState;

        /// <summary>
        /// 当前输入的最小任数值
        /// </summary>
        public string strMinData = string.Empty;

        /// <summary>
        /// 当前输入的最大任数值
        /// </summary>
        public string strMaxData = string.Empty;

        /// <summary>
        /// Subscribes to train-state changes and routes selection of either input field to the
        /// on-screen keyboard.
        /// </summary>
        void Start()
        {
            // Paired with RemoveListener in OnDestroy, so the messenger stops calling this row
            // once it is destroyed.
            Messenger.AddListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);

            EventTriggerListener.Get(minInputField.gameObject).onSelect = SelectInput;
            EventTriggerListener.Get(maxInputField.gameObject).onSelect = SelectInput;
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);
        }

        void SelectInput(GameObject obj)
        {
            // Passes the selected field's GameObject, so the keyboard is tied to whichever of the
            // two fields was tapped.
            KeyBoardManager.instance.callKeyBoardBtn(true, obj);
        }

        /// <summary>
        /// Normalizes the min field as the user types.
        /// </summary>
        public void OnMinInputValueChange(string _value)
        {
            // Empty text and a lone "-" are left alone, so the user can clear the field or start
            // typing a negative number.
            if (_value.Equals(string.Empty) || _value.Equals("-"))
                return;

            // Runs of zeros, with or without a sign, collapse to "0"; for example "-000" becomes
            // "0".
            if (_value.Equals("00") || _value.Equals("000") || _value.Equals("0000") ||
                _value.Equals("-00") || _value.Equals("-000") || _value.Equals("-0000") || 
                _value.Equals("+00") || _value.Equals("+000") || _value.Equals("+0000"))
                minInputField.text = "0";

            try
            {
                // int.Parse accepts a leading sign and drops leading zeros, so "007" becomes "7",
                // "-05" becomes "-5" and "+3" becomes "3".
                minInputField.text = int.Parse(_value).ToString();
            }
            catch (Exception)
            {
                // Text that is not an integer, or is outside the int range (for example "1.5" or
                // "99999999999"), resets the field to "0".
                minInputField.text = "0";
            }
        }

        /// <summary>
        /// Same normalization as OnMinInputValueChange, applied to the max field.
        /// </summary>
        public void OnMaxInputValueChange(string _value)
        {
            if (_value.Equals(string.Empty) || _value.Equals("-"))
                return;

            if (_value.Equals("00") || _value.Equals("000") || _value.Equals("0000") || 
                _value.Equals("-00") || _value.Equals("-000") || _value.Equals("-0000") ||
                _value.Equals("+00") || _value.Equals("+000") || _value.Equals("+0000"))
                maxInputField.text = "0";

            try
            {
                maxInputField.text = int.Parse(_value).ToString();
            }
            catch (Exception)
            {
                maxInputField.text = "0";
            }
        }

        public void OnTrainStateChange()
        {
            // While the player is in Play state the row cannot be edited and is shown grayed. Any
            // other state restores editing and the skin colors.
            if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
            {
                SetUIInteractable(false);
                SetUISkinGrayed(true);
            }
            else
            {
                SetUIInteractable(true);
                SetUISkinGrayed(false);
            }
        }

        /// <summary>
        /// Locks both the number fields and the sign toggles, so neither a value nor a direction
        /// can change while locked.
        /// </summary>
        public void SetUIInteractable(bool state)
        {
            minInputField.interactable = state;
            maxInputField.interactable = state;
            minSignToggle.interactable = state;
            maxSignToggle.interactable = state;
        }

        /// <summary>
        /// 设置UI皮肤颜色（灰色状态）
        /// </summary>
        /// <param name="isGray"></param>
        public void SetConditionSkinGrayed(bool isGray)
        {
            // Graying depends on the skin. With the Normal skin, only the unit texts and sign
            // backgrounds are recolored. With any other skin, the input fields' Image color and
            // Outline color are grayed as well.
            if (isGray)
            {
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    if (minText != null) minText.color = TrainColorSettings.darkDisableTextColor;
                    if (minSignBg != null) minSignBg.color = TrainColorSettings.darkDisableArrowBg;
                    if (maxText != null) maxText.color = TrainColorSettings.darkDisableTextColor;
                    if (maxSignBg != null) maxSignBg.color = TrainColorSettings.darkDisableArrowBg;
                }
                else
                {
                    if (minInputField != null)
                    {
                        if (minInputField.GetComponent<Image>() != null)
                        {
                            minInputField.GetComponent<Image>().color = TrainColorSettings.lightDisableBgGrayColor;
                        }
                        if (minInputField.GetComponent<Outline>() != null)
                        {
                            minInputField.GetComponent<Outline>().effectColor = TrainColorSettings.lightDisableOutlineColor;
                        }
                    }
                    if (minText != null) minText.color = TrainColorSettings.lightDisableTextColor;
                    if (minSignBg != null) minSignBg.color = TrainColorSettings.lightDisableArrowBg;
                    if (maxInputField != null)
                    {
                        if (maxInputField.GetComponent<Image>() != null)
                        {
                            maxInputField.GetComponent<Image>().color = TrainColorSettings.lightDisableBgGrayColor;
                        }
                        if (maxInputField.GetComponent<Outline>() != null)
                        {
                            maxInputField.GetComponent<Outline>().effectColor = TrainColorSettings.lightDisableOutlineColor;
                        }
                    }
                    if (maxText != null) maxText.color = TrainColorSettings.lightDisableTextColor;
                    if (maxSignBg != null) maxSignBg.color = TrainColorSettings.lightDisableArrowBg;
                }
            }
            else
            {
                // Un-graying does not keep the previous colors. It asks each element's
                // TrainUISkinColor or TrainUIOutlineColor component to reapply its skin color. An
                // element without that component keeps its gray color.
                if (minInputField != null)
                {
                    if (minInputField.GetComponent<TrainUISkinColor>() != null)
                    {
                        minInputField.GetComponent<TrainUISkinColor>().SetColor();
                    }
                    if (minInputField.GetComponent<TrainUIOutlineColor>() != null)
                    {
                        minInputField.GetComponent<TrainUIOutlineColor>().SetColor();
                    }
                }
                if (minText != null && minText.GetComponent<TrainUISkinColor>() != null)
                {
                    minText.GetComponent<TrainUISkinColor>().SetColor();
                }
                if (minSignBg != null && minSignBg.GetComponent<TrainUISkinColor>() != null)
                {
                    minSignBg.GetComponent<TrainUISkinColor>().SetColor();
                }
                if (maxInputField != null)
                {
                    if (maxInputField.GetComponent<TrainUISkinColor>() != null)
                    {
                        maxInputField.GetComponent<TrainUISkinColor>().SetColor();
                    }
                    if (maxInputField.GetComponent<TrainUIOutlineColor>() != null)
                    {
                        maxInputField.GetComponent<TrainUIOutlineColor>().SetColor();
                    }
                }
                if (maxText != null && maxText.GetComponent<TrainUISkinColor>() != null)
                {
                    maxText.GetComponent<TrainUISkinColor>().SetColor();
                }
                if (maxSignBg != null && maxSignBg.GetComponent<TrainUISkinColor>() != null)
                {
                    maxSignBg.GetComponent<TrainUISkinColor>().SetColor();
                }
            }
        }

        /// <summary>
        /// Public entry point used by OnTrainStateChange; it simply forwards to
        /// SetConditionSkinGrayed.
        /// </summary>
        public void SetUISkinGrayed(bool isGray)
        {
            SetConditionSkinGrayed(isGray);
        }

        public void Init(TrainPositionState _currentPositionState, TrainObjectState _currentTrainObjectState)
        {
            // Both states are needed before RefreshUI, because the table id and the sign style are
            // derived from them.
            CurrentPositionState = _currentPositionState;
            CurrentTrainObjectState = _currentTrainObjectState;

            RefreshUI();
        }

        void RefreshUI()
        {
            InitDefaultData();
        }

        #region 初始化数值
        /// <summary>
        /// 初始化符号数据
        /// </summary>
        void InitDefaultDataSign(int min, int max)
        {
            // Picks the sign style from the object state. Unlisted states fall through to default
            // and get the signless layout.
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    SetRotationDefaultDataSign(min, max);
                    break;
                case TrainObjectState.ForwardTilt:
                    SetForwardTiltDefaultDataSign(min, max);
                    break;
                case TrainObjectState.SideTilt:
                    SetSideTiltDefaultDataSign(min, max);
                    break;
                case TrainObjectState.LeadArmAdduction:
                case TrainObjectState.LeadElbow:
                case TrainObjectState.TrailElbow:
                case TrainObjectState.LeadKnee:
                case TrainObjectState.TrailKnee:
                case TrainObjectState.LeadWrist:
                default:
                    SetOtherDefaultDataSign(min, max);
                    break;
            }
        }

        /// <summary>
        /// 获取案例的数值数据
        /// </summary>
        void InitDefaultData()
        {
            // The table id packs both states, three position slots per object, starting at 1. For
            // example, object value 2 and position value 1 give 2*3+1+1 = 8. Ids stay distinct
            // only while position values are 0 to 2.
            var _id = (int)CurrentTrainObjectState * 3 + (int)CurrentPositionState + 1;
            // With no table entry, the method returns and leaves the fields and labels showing
            // whatever they held before.
            if (!TableManager.Instance.TableTrainConfig.Contains(_id))
                return;

            int min = TableManager.Instance.TableTrainConfig.Datas()[_id].minValue;
            int max = TableManager.Instance.TableTrainConfig.Datas()[_id].maxValue;

            // Rotation and tilt states show only the magnitude; the sign label shows the
            // direction. A configured min of -30 therefore shows as "30", with the label set from
            // the negative value.
            if (CurrentTrainObjectState == TrainObjectState.Knees || CurrentTrainObjectState == TrainObjectState.Thighs ||
                CurrentTrainObjectState == TrainObjectState.Pelvis || CurrentTrainObjectState == TrainObjectState.Shoulders ||
                CurrentTrainObjectState == TrainObjectState.Ribcage || CurrentTrainObjectState == TrainObjectState.Head ||
                CurrentTrainObjectState == TrainObjectState.ForwardTilt || CurrentTrainObjectState == TrainObjectState.SideTilt)
            {
                minInputField.text = Mathf.Abs(min).ToString();
                maxInputField.text = Mathf.Abs(max).ToString();
            }
            else
            {
                // All other states show the signed value directly, since they have no sign toggle.
                minInputField.text = min.ToString();
                maxInputField.text = max.ToString();
            }

            // The labels are chosen from the raw signed table values, not from the magnitudes just
            // written to the fields.
            InitDefaultDataSign(min, max);

            // The name text is optional; a row without it still gets values and signs.
            if(trainText != null)
                trainText.text = MT_Data_Extension.GetLocalizedTrainConfigName(TableManager.Instance.TableTrainConfig.Datas()[_id]);
        }

        /// <summary>
        /// The min and max arguments are not used here; this style just hides both toggles and
        /// clears their labels. Nothing happens to a toggle that is not active in the hierarchy.
        /// </summary>
        void SetOtherDefaultDataSign(int min, int max)
        {
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                minSignText.text = string.Empty;
                minSignToggle.gameObject.SetActive(false);
            }

            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                maxSignText.text = string.Empty;
                maxSignToggle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A negative value gets "C" with the close color. Zero or a positive value gets "O" with
        /// the open color; for example, 0 shows "O".
        /// </summary>
        void SetRotationDefaultDataSign(int min, int max)
        {
            if (!minSignToggle.gameObject.activeInHierarchy)
                minSignToggle.gameObject.SetActive(true);

            if (min < 0)
            {
                minSignText.text = "C";
                minSignText.color = TrainColorSettings.rotationCloseSignColor;
            }
            else
            {
                minSignText.text = "O";
                minSignText.color = TrainColorSettings.rotationOpenSignColor;
            }

            if (!maxSignToggle.gameObject.activeInHierarchy)
                maxSignToggle.gameObject.SetActive(true);

            if (max < 0)
            {
                maxSignText.text = "C";
                maxSignText.color = TrainColorSettings.rotationCloseSignColor;
            }
            else
            {
                maxSignText.text = "O";
                maxSignText.color = TrainColorSettings.rotationOpenSignColor;
            }
        }

        /// <summary>
        /// Same pattern as rotation: a negative value gets "B" (back color), zero or positive gets
        /// "F" (forward color).
        /// </summary>
        void SetForwardTiltDefaultDataSign(int min, int max)
        {
            if (!minSignToggle.gameObject.activeInHierarchy)
                minSignToggle.gameObject.SetActive(true);

            if (min < 0)
            {
                minSignText.text = "B";
                minSignText.color = TrainColorSettings.tiltBackSignColor;
            }
            else
            {
                minSignText.text = "F";
                minSignText.color = TrainColorSettings.tiltForwardSignColor;
            }

            if (!maxSignToggle.gameObject.activeInHierarchy)
                maxSignToggle.gameObject.SetActive(true);

            if (max < 0)
            {
                maxSignText.text = "B";
                maxSignText.color = TrainColorSettings.tiltBackSignColor;
            }
            else
            {
                maxSignText.text = "F";
                maxSignText.color = TrainColorSettings.tiltForwardSignColor;
            }
        }

        /// <summary>
        /// Same pattern: a negative value gets "A" (away color), zero or positive gets "T" (toward
        /// color).
        /// </summary>
        void SetSideTiltDefaultDataSign(int min, int max)
        {
            if (!minSignToggle.gameObject.activeInHierarchy)
                minSignToggle.gameObject.SetActive(true);

            if (min < 0)
            {
                minSignText.text = "A";
                minSignText.color = TrainColorSettings.tiltAwaySignColor;
            }
            else
            {
                minSignText.text = "T";
                minSignText.color = TrainColorSettings.tiltTowardSignColor;
            }

            if (!maxSignToggle.gameObject.activeInHierarchy)
                maxSignToggle.gameObject.SetActive(true);

            if (max < 0)
            {
                maxSignText.text = "A";
                maxSignText.color = TrainColorSettings.tiltAwaySignColor;
            }
            else
            {
                maxSignText.text = "T";
                maxSignText.color = TrainColorSettings.tiltTowardSignColor;
            }
        }
        #endregion

        /// <summary>
        /// 刷新输入框颜色项符号
        /// </summary>
        void SetOtherInputDataSign()
        {
            // Unlike SetOtherDefaultDataSign, the labels are cleared whether or not the toggles
            // are active; only the hiding depends on activeInHierarchy.
            minSignText.text = string.Empty;
            if(minSignToggle.gameObject.activeInHierarchy)
                minSignToggle.gameObject.SetActive(false);
            maxSignText.text = string.Empty;
            if (maxSignToggle.gameObject.activeInHierarchy)
                maxSignToggle.gameObject.SetActive(false);
        }

        /// <summary>
        /// 刷新输入框颜色项符号
        /// </summary>
        void SetRotationInputDataSign()
        {
            // Keeps the direction the user already chose if the label holds "O" or "C". A hidden
            // toggle, or one showing another style's letter such as "F", is reset to "O".
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                if (minSignText.text != "O" && minSignText.text != "C")
                {
                    minSignText.text = "O";
                    minSignText.color = TrainColorSettings.rotationOpenSignColor;
                }
            }
            else
            {
                minSignToggle.gameObject.SetActive(true);
                minSignText.text = "O";
                minSignText.color = TrainColorSettings.rotationOpenSignColor;
            }

            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                if (maxSignText.text != "O" && maxSignText.text != "C")
                {
                    maxSignText.text = "O";
                    maxSignText.color = TrainColorSettings.rotationOpenSignColor;
                }
            }
            else
            {
                maxSignToggle.gameObject.SetActive(true);
                maxSignText.text = "O";
                maxSignText.color = TrainColorSettings.rotationOpenSignColor;
            }
        }

        void SetForwardTiltInputDataSign()
        {
            // Same as the rotation variant, with "F" and "B": a foreign or empty label is reset to
            // "F".
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                if (minSignText.text != "F" && minSignText.text != "B")
                {
                    minSignText.text = "F";
                    minSignText.color = TrainColorSettings.tiltForwardSignColor;
                }
            }
            else
            {
                minSignToggle.gameObject.SetActive(true);
                minSignText.text = "F";
                minSignText.color = TrainColorSettings.tiltForwardSignColor;
            }

            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                if (maxSignText.text != "F" && maxSignText.text != "B")
                {
                    maxSignText.text = "F";
                    maxSignText.color = TrainColorSettings.tiltForwardSignColor;
                }
            }
            else
            {
                maxSignToggle.gameObject.SetActive(true);
                maxSignText.text = "F";
                maxSignText.color = TrainColorSettings.tiltForwardSignColor;
            }
        }

        void SetSideTiltInputDataSign()
        {
            // Same pattern, with "A" and "T"; the reset value here is "A", the negative side.
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                if (minSignText.text != "A" && minSignText.text != "T")
                {
                    minSignText.text = "A";
                    minSignText.color = TrainColorSettings.tiltAwaySignColor;
                }
            }
            else
            {
                minSignToggle.gameObject.SetActive(true);
                minSignText.text = "A";
                minSignText.color = TrainColorSettings.tiltAwaySignColor;
            }

            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                if (maxSignText.text != "A" && maxSignText.text != "T")
                {
                    maxSignText.text = "A";
                    maxSignText.color = TrainColorSettings.tiltAwaySignColor;
                }
            }
            else
            {
                maxSignToggle.gameObject.SetActive(true);
                maxSignText.text = "A";
                maxSignText.color = TrainColorSettings.tiltAwaySignColor;
            }
        }

        void SetInputDataSign()
        {
            // Dispatches on object state in the same way as InitDefaultDataSign, but keeps a valid
            // existing sign instead of deriving it from table values.
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    SetRotationInputDataSign();
                    break;
                case TrainObjectState.ForwardTilt:
                    SetForwardTiltInputDataSign();
                    break;
                case TrainObjectState.SideTilt:
                    SetSideTiltInputDataSign();
                    break;
                case TrainObjectState.LeadArmAdduction:
                case TrainObjectState.LeadElbow:
                case TrainObjectState.TrailElbow:
                case TrainObjectState.LeadKnee:
                case TrainObjectState.TrailKnee:
                case TrainObjectState.LeadWrist:
                default:
                    SetOtherInputDataSign();
                    break;
            }
        }

        /// <summary>
        /// Flips the min direction between the two letters of the current style. Any text other
        /// than the first letter takes the else branch. For example, with rotation "C" becomes "O",
        /// while "O" or empty becomes "C"; with forward tilt, anything but "F" becomes "F". States
        /// without a sign do nothing.
        /// </summary>
        public void OnClickMinSign()
        {
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    if (minSignText.text == "C")
                    {
                        minSignText.text = "O";
                        minSignText.color = TrainColorSettings.rotationOpenSignColor;
                    }
                    else
                    {
                        minSignText.text = "C";
                        minSignText.color = TrainColorSettings.rotationCloseSignColor;
                    }
                    break;
                case TrainObjectState.ForwardTilt:
                    if (minSignText.text == "F")
                    {
                        minSignText.text = "B";
                        minSignText.color = TrainColorSettings.tiltBackSignColor;
                    }
                    else
                    {
                        minSignText.text = "F";
                        minSignText.color = TrainColorSettings.tiltForwardSignColor;
                    }
                    break;
                case TrainObjectState.SideTilt:
                    if (minSignText.text == "A")
                    {
                        minSignText.text = "T";
                        minSignText.color = TrainColorSettings.tiltTowardSignColor;
                    }
                    else
                    {
                        minSignText.text = "A";
                        minSignText.color = TrainColorSettings.tiltAwaySignColor;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirror of OnClickMinSign for the max label, with the same letter pairs and fallbacks.
        /// </summary>
        public void OnClickMaxSign()
        {
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    if (maxSignText.text == "C")
                    {
                        maxSignText.text = "O";
                        maxSignText.color = TrainColorSettings.rotationOpenSignColor;
                    }
                    else
                    {
                        maxSignText.text = "C";
                        maxSignText.color = TrainColorSettings.rotationCloseSignColor;
                    }
                    break;
                case TrainObjectState.ForwardTilt:
                    if (maxSignText.text == "F")
                    {
                        maxSignText.text = "B";
                        maxSignText.color = TrainColorSettings.tiltBackSignColor;
                    }
                    else
                    {
                        maxSignText.text = "F";
                        maxSignText.color = TrainColorSettings.tiltForwardSignColor;
                    }
                    break;
                case TrainObjectState.SideTilt:
                    if (maxSignText.text == "A")
                    {
                        maxSignText.text = "T";
                        maxSignText.color = TrainColorSettings.tiltTowardSignColor;
                    }
                    else
                    {
                        maxSignText.text = "A";
                        maxSignText.color = TrainColorSettings.tiltAwaySignColor;
                    }
                    break;
                default:
                    break;
            }
        }

        #region 检测数据合法性
        /// <summary>
        /// 检测数据合法性
        /// </summary>
        /// <returns></returns>
        public bool CheckDatAvalidity()
        {
            // The raw field text is copied into the public strMinData and strMaxData first; in the
            // signed branch these copies are then overwritten with signed strings.
            strMinData = minInputField.text;
            strMaxData = maxInputField.text;

            string minDataSign = minSignText.text;
            string maxDataSign = maxSignText.text;

            if (CurrentTrainObjectState == TrainObjectState.Knees || CurrentTrainObjectState == TrainObjectState.Thighs ||
                CurrentTrainObjectState == TrainObjectState.Pelvis || CurrentTrainObjectState == TrainObjectState.Shoulders ||
                CurrentTrainObjectState == TrainObjectState.Ribcage || CurrentTrainObjectState == TrainObjectState.Head ||
                CurrentTrainObjectState == TrainObjectState.ForwardTilt || CurrentTrainObjectState == TrainObjectState.SideTilt)
            {
                // Rotation and tilt magnitudes are each checked against 0 to 180. A false result
                // returns before any field, static value or model is changed.
                if (!TrainActionUtils.PromptTrainInputOutRangeMessage(strMinData, true, 0, 180))
                    return false;
                if (!TrainActionUtils.PromptTrainInputOutRangeMessage(strMaxData, true, 0, 180))
                    return false;

                // "C", "B" and "A" are the negative directions. For example, "30" with label "C"
                // becomes "-30", while "30" with "O" stays "30".
                if (minDataSign == "C" || minDataSign == "B" || minDataSign == "A")
                    strMinData = "-" + strMinData;
                if (maxDataSign == "C" || maxDataSign == "B" || maxDataSign == "A")
                    strMaxData = "-" + strMaxData;

                // The fields are redisplayed as unsigned degrees, so "-30" shows as "30°"; the
                // sign lives only in the label and in strMinData.
                minInputField.text = string.Format("{0}°", Mathf.Abs(int.Parse(strMinData)));
                maxInputField.text = string.Format("{0}°", Mathf.Abs(int.Parse(strMaxData)));

                // These static fields on TrainActionView receive the signed strings only for
                // rotation and tilt states; other states leave them as they were.
                TrainActionView.strMinData = strMinData;
                TrainActionView.strMaxData = strMaxData;
            }
            else
            {
                // Signless states are checked as a pair, using the two-string overload with bounds
                // -180 to 180.
                if (!TrainActionUtils.PromptTrainInputOutRangeMessage(strMinData, strMaxData, false, -180, 180))
                    return false;
            }

            //左肘左膝左手腕训练点规则
            if (CurrentTrainObjectState == TrainObjectState.LeadArmAdduction ||
                CurrentTrainObjectState == TrainObjectState.LeadElbow ||
                CurrentTrainObjectState == TrainObjectState.TrailElbow ||
                CurrentTrainObjectState == TrainObjectState.LeadKnee ||
                CurrentTrainObjectState == TrainObjectState.TrailKnee ||
                CurrentTrainObjectState == TrainObjectState.LeadWrist)
            {
                // Lead and trail joint targets must have both ends non-negative and min not above
                // max. For example, min 10 with max 5, or min -5, shows prompt 5048 and returns
                // false.
                int min = int.Parse(strMinData);
                int max = int.Parse(strMaxData);
                if (min < 0 || max < 0 || min > max)
                {
                    Singleton<PromptManager>.Instance.ShowPrompt(5048, null, null, null);
                    return false;
                }
            }

            // Reached only after every check has passed, so a false return never updates
            // TrainActionModel. The model gets the signed integers, for example -30 and 45.
            MonoSingleton<MainUIContext>.Instance.TrainActionModel.UpdateTrainObjectRange(
                CurrentTrainObjectState,
                int.Parse(strMinData),
                int.Parse(strMaxData));

            return true;
        }
        #endregion
    }
}
