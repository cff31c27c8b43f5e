/*
 * Switches between two ground objects to match the current skin. Start subscribes to the
 * skin-colour-changed message and applies the current skin once, so the first frame is already
 * right, and OnDestroy unsubscribes. The Normal skin shows the dark ground and hides the light
 * one, every other skin does the reverse, and an unassigned reference is skipped.
 */
using UnityEngine;


using Client.Skin;
using Client.Utils;

public class GroundPlane : MonoBehaviour
{
    [SerializeField]
    private Transform  groundLight  = null;
    [SerializeField]
    private Transform  groundDark   = null;

    public Transform GroundLight { get { return this.groundLight; } }
    public Transform GroundDark  { get { return this.groundDark;  } }

    void Start()
    {
        Messenger.AddListener("m_evt_skincolor_changed", OnSkinSettingChange);
        OnSkinSettingChange();
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("m_evt_skincolor_changed", OnSkinSettingChange);
    }

    void Update()
    {

    }

    private void OnSkinSettingChange()
    {
        if (SkinManager.instance.CurrentSkin == zalroVex.EnumSkinSetting.Normal)
        {
            if (this.groundLight != null)
            {
                this.groundLight.gameObject.SetActive(false);
            }

            if (this.groundDark != null)
            {
                this.groundDark.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.groundLight != null)
            {
                this.groundLight.gameObject.SetActive(true);
            }

            if (this.groundDark != null)
            {
                this.groundDark.gameObject.SetActive(false);
            }
        }
    }
}
