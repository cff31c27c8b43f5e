/*
 * Displays one key swing measurement as a reference range text, a current value text and a
 * highlight image whose EOutLine shows whether the value is outside the range. SetThresholdVec
 * must run first to store the range, because SetCurrentValue returns early while the range is
 * still Vector2.zero. Both methods reposition the texts for the Compare and Review pages before
 * updating content.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class ScrollGraphKeyItem : MonoBehaviour
    {
        [SerializeField]
        private Image highlightImg;
        [SerializeField]
        private Text thresholdValueTxt;
        [SerializeField]
        private Text curValueTxt;
        public float curValue;


        /// <summary>
        /// Vector2.zero marks an unset range, so a real range of exactly (0, 0) would also skip
        /// value display.
        /// </summary>
        public Vector2 thresHoldValue = Vector2.zero;

        /// <param name="curValue">当前值</param>
        /// <param name="ac">回调</param>
        /// <param name="isSwitchInt">是否转换成整数</param>
        public void SetCurrentValue(float curValue, Func<float, string> ac, bool isSwitchInt = true, bool isLengthType = false)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                thresholdValueTxt.rectTransform.anchoredPosition = new Vector2(50, 0);
                curValueTxt.rectTransform.anchoredPosition = new Vector2(75, -4);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                thresholdValueTxt.rectTransform.anchoredPosition = new Vector2(10, 0);
                curValueTxt.rectTransform.anchoredPosition = new Vector2(15, -4);
                thresholdValueTxt.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, 0);
                thresholdValueTxt.transform.parent.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 110);
            }
            // With no range set, only the layout changes and the text written by SetThresholdVec
            // stays.
            if (thresHoldValue == Vector2.zero)
                return;
            // For length rows in metric mode, both bounds are scaled by cmRationIn and rounded to
            // one decimal, then written back into thresHoldValue. For example, 1.5 with a factor
            // of 1.25 gives 1.875, which becomes 1.9.
            if (isLengthType && Base.It.ConfigData.isMetricUnit)
            {
                float v1 = Mathf.RoundToInt(thresHoldValue.x * Base.It.ConfigData.cmRationIn * 10) / 10f;
                float v2 = Mathf.RoundToInt(thresHoldValue.y * Base.It.ConfigData.cmRationIn * 10) / 10f;
                thresHoldValue = new Vector2(v1, v2);
            }
            if (isSwitchInt)
            {
                this.curValue = Mathf.RoundToInt(curValue);
            }
            else
            {
                this.curValue = curValue;
            }

            // Bounds are inclusive and compared after rounding. With range (-3, 5), 5.4 becomes 5
            // and counts as in range, while 5.6 becomes 6 and does not.
            if (this.curValue < thresHoldValue.x || this.curValue > thresHoldValue.y)
            {
                // Out of range, the outline is left uncleared, the image is toggled to redraw it,
                // and the text is forced white.
                highlightImg.gameObject.GetComponent<ALROVO.EOutLine>().isClear = false;
                highlightImg.enabled = false;
                highlightImg.enabled = true;
                curValueTxt.color = Color.white;
            }
            else
            {
                setValueHighLight();
            }

            // The text shows the stored rounded or raw value, not the incoming argument.
            if (ac != null)
            {
                curValueTxt.text = ac(this.curValue);
            }
        }

        /// <summary>
        /// Stores the range and writes its label. With a null formatter, only the range is stored.
        /// </summary>
        public void SetThresholdVec(Vector2 v, Func<float, string> ac, int Rangetype = 0)
        {
            thresHoldValue = v;
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                thresholdValueTxt.rectTransform.anchoredPosition = new Vector2(50, 0);
                curValueTxt.rectTransform.anchoredPosition = new Vector2(75, -4);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                thresholdValueTxt.rectTransform.anchoredPosition = new Vector2(10, 0);
                curValueTxt.rectTransform.anchoredPosition = new Vector2(15, -4);
                thresholdValueTxt.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, 0);
                thresholdValueTxt.transform.parent.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 110);
            }
            if (ac != null)
            {
                // Rangetype 0 prints the bound with the smaller magnitude first. (-46, -34) prints
                // -34 before -46, while (20, 40) keeps its order.
                if (Rangetype == 0)
                {
                    if (Mathf.Abs(v.x) > Mathf.Abs(v.y))
                    {
                        thresholdValueTxt.text = ac(v.y) + " - " + ac(v.x);
                    }
                    else
                    {
                        thresholdValueTxt.text = ac(v.x) + " - " + ac(v.y);
                    }
                }

                if (Rangetype == 1)
                {
                    thresholdValueTxt.text = ac(v.x) + " - " + ac(v.y);
                }

                // The value text is reset to a formatted zero with the in-range look until
                // SetCurrentValue runs.
                curValueTxt.text = ac(0);

                setValueHighLight();
            }
        }
        /// <summary>
        /// Clears the outline and lets UISkinColor reapply its text color, replacing the white used
        /// for out-of-range values.
        /// </summary>
        private void setValueHighLight()
        {
            //手动触发高亮
            highlightImg.gameObject.GetComponent<ALROVO.EOutLine>().isClear = true;
            highlightImg.enabled = false;
            highlightImg.enabled = true;
            //刷新文本颜色
            curValueTxt.GetComponent<Client.Skin.UISkinColor>().SetColor();
        }
    }
}
