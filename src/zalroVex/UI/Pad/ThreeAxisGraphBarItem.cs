/*
 * A two-sided bar showing one signed value: positive values fill RightSlider and negative values
 * fill LeftSlider, each as a fraction of the range limit on its side. init sizes the text and
 * centre image for the grid type, colours both fills from the curve, zeroes the bars and picks the
 * range. The range defaults to ±180 and changes only for graphs with UnitType 3.
 * RefreshDataLimitValue later overwrites the end labels.
 */
using Client.Utils;
using zalroVex.Data;
using zalroVex.UI.Pad;
using zalroVex.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using zalroVex.Graph;

namespace zalroVex.UI.Pad
{
    public class ThreeAxisGraphBarItem : MonoBehaviour
    {
        public Slider   LeftSlider;
        public Slider   RightSlider;

        public GraphYValueColorItem _colorItme;

        public Text MinLabel;
        public Text MaxLabel;
        public Text CenterLabel;

        public Image CenterImage;

        public RectTransform titleTrans;
        public RectTransform gridTrans;

        /// <summary>
        /// Range limits used as divisors by UpdateProgress. init may narrow them, and nothing in
        /// this class restores ±180 afterwards.
        /// </summary>
        private float maxValue = 180;
        private float minValue = -180;

        public void init(MT_Data_Graph graphData,MT_Data_GraphCurve graphCurve, GraphGridType _itemType)
        {
            int textSize = GraphCommon.GetThreeAxisBarTextSize(_itemType);
            MinLabel.fontSize = textSize;
            MaxLabel.fontSize = textSize;
            CenterLabel.fontSize = textSize;
            int centerWidth = GraphCommon.GetThreeAxisBarCenterImageWidth(_itemType);
            CenterImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, centerWidth);

            _colorItme.init(0, graphCurve);

            UpdateProgress(0);

            SetSliderFillImageColor(LeftSlider,graphCurve);
            SetSliderFillImageColor(RightSlider, graphCurve);

            // UnitType 3 uses ±15 when imperial units are configured and ±40 when metric; other
            // unit types keep the current range.
            if (!Base.It.ConfigData.isMetricUnit && graphData.UnitType == 3)
            {
                maxValue = 15;
                minValue = -15;
            }
            else if (Base.It.ConfigData.isMetricUnit && graphData.UnitType == 3)
            {
                maxValue = 40;
                minValue = -40;
            }
            MaxLabel.text = maxValue.ToString();
            MinLabel.text = minValue.ToString();
        }


        /// <summary>
        /// 刷新指标告警
        /// </summary>
        public void RefreshDataLimitValue(float[] limitValueArray)
        {
          
                // Needs at least two entries: index 0 for the minimum and index 1 for the maximum.
                // Values are divided by 25.4 for imperial or by 10 for metric and shown with one
                // decimal, so 254 gives "10.0" imperial and "25.4" metric.
                if (!Base.It.ConfigData.isMetricUnit)
                {
                    MinLabel.text = string.Format(
                        "{0:F1}",
                        (limitValueArray[0])/25.4f);
                    MaxLabel.text = string.Format(
                        "{0:F1}",
                        (limitValueArray[1])/25.4f);
                }
                else
                {
                    MinLabel.text = string.Format(
                        "{0:F1}",(limitValueArray[0])/10f);
                    MaxLabel.text = string.Format(
                        "{0:F1}", (limitValueArray[1])/10f);
                }

        }

        private void SetSliderFillImageColor(Slider _slider, MT_Data_GraphCurve _data)
        {
            if (_slider != null)
            {
                RectTransform rect = _slider.fillRect;
                if (rect != null)
                {
                    Image _image = rect.GetComponent<Image>();
                    if (_image != null)
                    {
                        // Fallback fill colour used when no curve is given. A missing slider, fill
                        // rect or Image skips the colouring.
                        Color objColor = new Color(1.0f, 0.5568628f, 0.23137255f, 1);
                        if (_data != null)
                        {
                            objColor = GraphUtils.GetCurveColor(_data.Color);
                        }
                        _image.color = objColor;
                    }
                }
            }
        }

        public void UpdateProgress(float value)
        {
            // Mathf.Sign returns 1 for 0, so zero takes the positive branch and clears both bars.
            // Example with range ±40: -20 gives LeftSlider 20/40 = 0.5 and RightSlider 0. Values
            // past the limit exceed 1 and are clamped by the slider to its maximum.
            float valueSign = Mathf.Sign(value);
            float valueFloat = Mathf.Abs(value);

            if (valueSign > 0)
            {
                RightSlider.value = valueFloat / (Mathf.Abs(maxValue));
                LeftSlider.value = 0;
            }
            else
            {
                LeftSlider.value = valueFloat / (Mathf.Abs(minValue));
                RightSlider.value = 0;
            }



            if (_colorItme != null)
            {
                _colorItme.RefeashValue(value);
            }
        }

        public void Clear()
        {
            LeftSlider.value = 0;
            RightSlider.value = 0;
            // The end labels revert to the literal -180 and 180 even when init chose a narrower
            // range, and minValue and maxValue are not reset.
            MinLabel.text = -180 + string.Empty;
            MaxLabel.text = 180 + string.Empty;
            if (_colorItme != null)
            {
                _colorItme.RefeashValue(0);
            }
        }

        public void Destroy()
        {

        }
    }
}
