/*
 * Holds one row of the sensor firmware list: a name, three version texts, a note and a background.
 * The hub window fills a free row with AddNewItem, then recolours and rewrites its parts as checks
 * and upgrades run. Clear empties the row, restores the skin colours and marks it free again
 * through IsNull.
 */
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;
using Client.Skin;

namespace zalroVex.UI.Pad
{
    public class FirwareUpdateHubItemController : MonoBehaviour
    {
        [SerializeField]
        private Text sensorTitle;
        [SerializeField]
        private Text firmware1Title;
        [SerializeField]
        private Text firmware2Title;
        [SerializeField]
        private Text firmware3Title;
        [SerializeField]
        private Text NoteTitle;

        [SerializeField]
        private Image itemBg;

        public int sensorID { get; set; }
        /// <summary>
        /// True while the row is free. Clear sets it and AddNewItem unsets it, and the hub window
        /// treats a free or hidden row as reusable.
        /// </summary>
        private bool isNull = true;

        public bool IsNull
        {
            get { return isNull; }
            set { isNull = value; }
        }

        public void Clear()
        {
            // Id 0 marks an empty row; skin colours replace any grey or version colour left from
            // the last use.
            sensorID = 0;
            sensorTitle.text = string.Empty;
            firmware1Title.text = string.Empty;
            firmware2Title.text = string.Empty;
            firmware3Title.text = string.Empty;
            NoteTitle.text = string.Empty;

            this.itemBg.color = SkinManager.instance.GetColorFromExcel("FirmwareUpd.innerBgDark");
            this.sensorTitle.color = SkinManager.instance.GetColorFromExcel("Common.PopWndUI.PlainTxt");
            this.firmware1Title.color = SkinManager.instance.GetColorFromExcel("Common.PopWndUI.PlainTxt");
            this.firmware2Title.color = SkinManager.instance.GetColorFromExcel("Common.PopWndUI.PlainTxt");
            this.firmware3Title.color = SkinManager.instance.GetColorFromExcel("Common.PopWndUI.PlainTxt");
            this.NoteTitle.color = SkinManager.instance.GetColorFromExcel("Common.PopWndUI.PlainTxt");
            
            isNull = true;
        }

        public void SetItemGray(Color c1)
        {
            // The texts turn grey whatever is passed; the argument only colours the background.
            sensorTitle.color = Color.gray;
            firmware1Title.color = Color.gray;
            firmware2Title.color = Color.gray;
            firmware3Title.color = Color.gray;
            NoteTitle.color = Color.gray;
            itemBg.color = c1;
        }

        public void setFirmware1Color(Color c1)
        {
            firmware1Title.color = c1;
        }
        public void setFirmware2Color(Color c1)
        {
            firmware2Title.color = c1;
        }
        public void setFirmware3Color(Color c1)
        {
            firmware3Title.color = c1;
        }

        public void setFirmware1Text(string _text)
        {
            firmware1Title.text = _text;
        }
        public void setFirmware2Text(string _text)
        {
            firmware2Title.text = _text;
        }
        public void setFirmware3Text(string _text)
        {
            firmware3Title.text = _text;
        }

        public void AddNewItem(int _sensorID, string name, string firmare1, string firmware2, string firmware3, string note)
        {
            this.sensorID       = _sensorID;
            this.sensorTitle.text  = name;
            this.firmware1Title.text   = firmare1;
            this.firmware2Title.text   = firmware2;
            this.firmware3Title.text   = firmware3;
            this.NoteTitle.text   = note;
            this.isNull           = false;
        }

        public void SetNoteText(string _note)
        {
            NoteTitle.text = _note;
        }

        public void setSignalPos(int posNum, RectTransform signal)
        {
            // The marker is shown first, even for a part number other than 1 to 3; such a number
            // keeps the current parent but still gets the offset below.
            signal.gameObject.SetActive(true);
            if (posNum == 1)
            {
                signal.transform.SetParent(firmware1Title.transform, true);
            }
            else if (posNum == 2)
            {
                signal.transform.SetParent(firmware2Title.transform, true);
            } else if (posNum == 3)
            {
                signal.transform.SetParent(firmware3Title.transform, true);
            }
            // The offset is from the new parent's anchor; scale is reset because reparenting with
            // world position kept can change the local scale.
            signal.anchoredPosition = new Vector2(65, -18);
            signal.transform.localScale = Vector3.one;
        }

        private void Awake()
        {
            // Falls back to an Image on this object when none was set in the inspector.
            if (itemBg == null)
            {
                itemBg = gameObject.GetComponent<Image>();
            }
        }
    }
}
