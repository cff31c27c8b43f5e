/*
 * Shows one saved test record in a list with its date and the user's name, leaving the time label
 * blank. The play and delete buttons pass this GameObject to parentObject's handler methods by
 * SendMessage. Nothing happens when no parent is set or the parent has no such handler.
 */
using Client.Utils;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class TestHistoryUIItem : MonoBehaviour
    {
        public TestConfigData data;
        public Text userNameLabel;
        public Text dateLabel;
        public Text timeLabel;
        public GameObject parentObject;
        public Image BackGroundUI;

        public void OnClickPlayButton()
        {
            if (parentObject != null)
            {
                parentObject.SendMessage("OnClickTestDataItem", this.gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void OnClickDelButton()
        {
            if (parentObject != null)
            {
                parentObject.SendMessage("OnClickDeleteButton", this.gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void init(TestConfigData value, GameObject parentObject)
        {
            data = value;
            this.parentObject = parentObject;

            // "{0:d}" formats the date with the current culture's short date pattern, without the
            // time of day.
            dateLabel.text = string.Format("{0:d}", data.time);
            timeLabel.text = string.Empty;
            userNameLabel.text = data.userInfo.userBaseInfo.getCurrentLanguageShowName();
        }
    }
}
