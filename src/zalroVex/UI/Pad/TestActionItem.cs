/*
 * A button in the test list that shows one test configuration's image and localized title. When
 * tapped with a parent object set, it notifies that parent and turns on the WowCamera components
 * of two cameras.
 */
using Client.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Graph;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    public class TestActionItem : MonoBehaviour
    {
        public MT_Data_TestConfig data;    
        public Image image;
        public GameObject parentObject;
        public Text titleLabel;

        private Sprite loadedSprite;

        public void init(MT_Data_TestConfig data, GameObject _parentObject)
        {
            this.data = data;
            this.parentObject = _parentObject;

            // Loads every sprite in the test image folder and takes the first whose name equals
            // data.image. If none matches, Array.Find yields null and the image shows no sprite.
            image.sprite = Array.Find<Sprite>(MonoSingleton<ResourceManager>.Instance.LoadAllSpriteFromFolder(RESOURCE_ENUM.IP_FOLDER_TESTIMAGE), p => p.name == data.image);

            titleLabel.text = data.GetLocalizedTestConfigTitle();
        }

        public void OnClickItemButton()
        {
            if (parentObject != null)
            {
                parentObject.SendMessage("OnClickItemButton",this.gameObject , SendMessageOptions.DontRequireReceiver);

                Client.Utils.MonoSingleton<CameraMag>.Instance.Camera1.GetComponent<WowCamera>().enabled = true;
                Client.Utils.MonoSingleton<CameraMag>.Instance.Camera2.GetComponent<WowCamera>().enabled = true;
            }           

        }

    }
}
