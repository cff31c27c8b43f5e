/*
 * Shows three wrist angles as pairs of one-sided sliders: X as flexion or extension, Y as ulnar or
 * radial, Z as supination or pronation. Each Update method picks a slider by the sign of the
 * value, fills it as a fraction of a fixed full-scale angle, and prints the absolute value. init
 * sizes all labels and centre images for the grid type and zeroes the display. The RefreshLimit
 * methods write the two limit labels of one axis, and Clear zeroes the sliders and current-value
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Graph;
using zalroVex.UI;
using zalroVex.UI.Pad;

namespace zalroVex.UI.Pad
{
    public class WristAxisGraphItem : MonoBehaviour
    {
        public Slider FlexionSlider;
        public Slider ExtensionSlider;
        public Slider UlnarSlider;
        public Slider RadialSlider;
        public Slider SupinationSlider;
        public Slider PronationSlider;

        public Text CurrentLabel_FE;
        public Text CurrentLabel_UR;
        public Text CurrentLabel_SP;

        public Text s_limitLabel;
        public Text p_limitLabel;
        public Text u_limitLabel;
        public Text r_limitLabel;
        public Text f_limitLabel;
        public Text e_limitLabel;
        
        public RectTransform xBar;
        public RectTransform yBar;
        public RectTransform zBar;

        public RectTransform xTitle;
        public RectTransform yTitle;
        public RectTransform zTitle;

        public RectTransform xGrid;
        public RectTransform yGrid;
        public RectTransform zGrid;

        public Image CenterImage_x;
        public Image CenterImage_y;
        public Image CenterImage_z;

        /// <summary>
        /// Optional extra labels that init resizes; a null or empty array is skipped.
        /// </summary>
        public Text[] titleTextArray;

        public void init(MT_Data_Graph graphData, GraphGridType _itemType)
        {
            int textSize = GraphCommon.GetThreeAxisBarTextSize(_itemType);
            CurrentLabel_FE.fontSize = textSize;
            CurrentLabel_UR.fontSize = textSize;
            CurrentLabel_SP.fontSize = textSize;

            s_limitLabel.fontSize = textSize;
            p_limitLabel.fontSize = textSize;
            u_limitLabel.fontSize = textSize;
            r_limitLabel.fontSize = textSize;
            f_limitLabel.fontSize = textSize;
            e_limitLabel.fontSize = textSize;

            if (titleTextArray != null && titleTextArray.Length > 0)
            {
                for (int i = 0; i < titleTextArray.Length; ++i)
                {
                    titleTextArray[i].fontSize = textSize;
                }
            }
            int centerWidth = GraphCommon.GetThreeAxisBarCenterImageWidth(_itemType);
            CenterImage_x.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, centerWidth);
            CenterImage_y.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, centerWidth);
            CenterImage_z.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, centerWidth);

            // Zero takes the positive branch of each update, so both sliders of every pair go to 0
            // and each current label shows 0.
            UpdateXProgress(0);
            UpdateYProgress(0);
            UpdateZProgress(0);

        }

        /// <summary>
        /// 腕角x轴
        /// </summary>
        /// <param name="value"></param>
        public void UpdateXProgress(float value)
        {
            // Full scale is 90 on this axis, and Mathf.Sign gives 1 for 0, so zero falls in the
            // flexion branch. Example: -45 sets ExtensionSlider to 0.5, FlexionSlider to 0 and the
            // label to "45", so the label alone does not show the direction.
            float valueSign = Mathf.Sign(value);
            float valueFloat = Mathf.Abs(value);

            if (valueSign > 0)
            {
                FlexionSlider.value = valueFloat / 90.0f;
                ExtensionSlider.value = 0;
            }
            else
            {
                ExtensionSlider.value = valueFloat / 90.0f;
                FlexionSlider.value = 0;
            }

            // Format F0 rounds to a whole number, so 44.6 shows as "45".
            CurrentLabel_FE.text = string.Format("{0:F0}", valueFloat);
        }
        /// <summary>
        /// 腕角z轴
        /// </summary>
        /// <param name="value"></param>
        public void UpdateZProgress(float value)
        {

            // Z uses a full scale of 120, so 60 gives SupinationSlider 0.5. Values beyond the
            // scale exceed 1 and are clamped by the slider.
            float valueSign = Mathf.Sign(value);
            float valueFloat = Mathf.Abs(value);

            if (valueSign > 0)
            {
                SupinationSlider.value = valueFloat / 120f;
                PronationSlider.value = 0;
            }
            else
            {
                PronationSlider.value = valueFloat / 120f;
                SupinationSlider.value = 0;
            }

            CurrentLabel_SP.text = string.Format("{0:F0}", valueFloat);


        }
        /// <summary>
        /// 腕角y轴
        /// </summary>
        /// <param name="value"></param>
        public void UpdateYProgress(float value)
        {

            // Full scale is 90 as for X; -30 gives RadialSlider 1/3 and UlnarSlider 0.
            float valueSign = Mathf.Sign(value);
            float valueFloat = Mathf.Abs(value);

            if (valueSign > 0)
            {
                UlnarSlider.value = valueFloat / 90f;
                RadialSlider.value = 0;
            }
            else
            {
                RadialSlider.value = valueFloat / 90f;
                UlnarSlider.value = 0;
            }

            CurrentLabel_UR.text = string.Format("{0:F0}", valueFloat);

        }

        /// <summary>
        /// 刷新x轴告警
        /// </summary>
        public void RefreshXLimitValue(float[] limitValueArray)
        {

            // Needs at least two entries: index 0 fills the extension label and index 1 the
            // flexion label, both as absolute whole numbers. Both unit branches format
            // identically, so the metric setting does not change the text; for example, -60 and 70
            // give "60" and "70".
            if (!Base.It.ConfigData.isMetricUnit)
            {

                e_limitLabel.text = string.Format(
                    "{0:F0}",
                    (Mathf.Abs(limitValueArray[0])));
                f_limitLabel.text = string.Format(
                    "{0:F0}",
                    (Mathf.Abs(limitValueArray[1])));
            }
            else
            {
                e_limitLabel.text = string.Format(
                    "{0:F0}", Mathf.Abs(limitValueArray[0]));
                f_limitLabel.text = string.Format(
                    "{0:F0}", Mathf.Abs(limitValueArray[1]));
            }
        }
        /// <summary>
        /// 刷新z轴告警
        /// </summary>
        public void RefreshZLimitValue(float[] limitValueArray)
        {

            // Index 0 goes to the pronation label and index 1 to the supination label, formatted
            // the same way as the x limits.
            if (!Base.It.ConfigData.isMetricUnit)
            {

                p_limitLabel.text = string.Format(
                    "{0:F0}",
                    (Mathf.Abs(limitValueArray[0])));
                s_limitLabel.text = string.Format(
                    "{0:F0}",
                    (Mathf.Abs(limitValueArray[1])));
            }
            else
            {
                p_limitLabel.text = string.Format(
                    "{0:F0}", Mathf.Abs(limitValueArray[0]));
                s_limitLabel.text = string.Format(
                    "{0:F0}", Mathf.Abs(limitValueArray[1]));
            }
        }

        /// <summary>
        /// 刷新y轴告警
        /// </summary>
        public void RefreshYLimitValue(float[] limitValueArray)
        {

            // Index 0 goes to the radial label and index 1 to the ulnar label, formatted the same
            // way as the x limits.
            if (!Base.It.ConfigData.isMetricUnit)
            {

                r_limitLabel.text = string.Format(
                    "{0:F0}",
                    (Mathf.Abs(limitValueArray[0])));
                u_limitLabel.text = string.Format(
                    "{0:F0}",
                    (Mathf.Abs(limitValueArray[1])));
            }
            else
            {
                r_limitLabel.text = string.Format(
                    "{0:F0}", Mathf.Abs(limitValueArray[0]));
                u_limitLabel.text = string.Format(
                    "{0:F0}", Mathf.Abs(limitValueArray[1]));
            }
        }


        public void Clear()
        {

            // Writes an error-level log entry on every call, then resets the six sliders and the
            // three current-value labels; the limit labels keep their text.
            Debug.LogError("Clear：。。。");
            FlexionSlider.value = 0;
            ExtensionSlider.value = 0;
            UlnarSlider.value = 0;
            RadialSlider.value = 0;
            SupinationSlider.value = 0;
            PronationSlider.value = 0;
            CurrentLabel_FE.text = 0 + string.Empty;
            CurrentLabel_UR.text = 0 + string.Empty;
            CurrentLabel_SP.text = 0 + string.Empty;
        }

        public void Destroy()
        {

        }


    }
}
