/*
 * Hosts the slider or sliders for one gauge. In compare mode it holds one for each player, and
 * otherwise only one for player one. init picks a prefab from the gauge's ChangeType and mode and
 * creates a missing slider from it. It then reruns initUI on each slider and copies their
 * preferred sizes onto this item's LayoutElement. Clear and ClearSecond reset one player's slider
 * by rerunning initUI. UpdateProgress, UpdateFirst and UpdateSecond route live hit data or
 * recorded gauge objects to the slider of the chosen player.
 */
using Client.Utils;
using zalroVex.Data;
using zalroVex.Graph;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class TestHistoryGaugeItem : MonoBehaviour
    {
        public BaseGaugeSlider people1_Slider;
        public BaseGaugeSlider people2_Slider;
        public RectTransform content;
        public MT_Data_TestGaugeIndex testGaugeIndexData;
        public bool isCompare;

        public void init(MT_Data_TestGaugeIndex testGaugeIndexData, bool isCompare)
        {
            this.isCompare = isCompare;
            this.testGaugeIndexData = testGaugeIndexData;
            if (isCompare)
            {
                RESOURCE_ENUM resourceID = RESOURCE_ENUM.None;
                // ChangeType 1 selects the two-directions slider, 3 the three-range slider and 4
                // the positive three-range slider. Any other value, 2 included, falls back to
                // two-directions.
                switch (testGaugeIndexData.ChangeType)
                {
                    case 1:
                        resourceID = RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_compare;
                        break;

                    case 3:
                        resourceID = RESOURCE_ENUM.IP_ThreeRangeGauge_Slider_compare;
                        break;
                    case 4:
                        resourceID = RESOURCE_ENUM.IP_ThreeRangePositiveGauge_Slider_compare;
                        break;
                    default:
                        resourceID = RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_compare;
                        break;
                }

                // A slider is created only when missing, so its prefab is fixed by the first init
                // that creates it. After a non-compare init, a later compare init keeps player
                // one's review slider and adds only a compare slider for player two.
                if (people1_Slider == null)
                {
                    GameObject temp = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(resourceID);
                    temp.transform.SetParent(content);
                    temp.transform.localScale = Vector3.one;
                    people1_Slider = temp.GetComponent<BaseGaugeSlider>();
                }

                if (people2_Slider == null)
                {
                    GameObject temp = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(resourceID);
                    temp.transform.SetParent(content);
                    temp.transform.localScale = Vector3.one;
                    people2_Slider = temp.GetComponent<BaseGaugeSlider>();
                }
                // The second argument is true for player one's slider and false for player two's.
                people1_Slider.initUI(testGaugeIndexData, true);
                people2_Slider.initUI(testGaugeIndexData, false);

                LayoutElement item = this.gameObject.GetComponent<LayoutElement>();
                LayoutElement people1_Layout = people1_Slider.gameObject.GetComponent<LayoutElement>();
                LayoutElement people2_Layout = people2_Slider.gameObject.GetComponent<LayoutElement>();

                // The item stacks both sliders, so 50 and 50 give a height of 100. The width comes
                // from player one's slider only.
                item.preferredHeight = people1_Layout.preferredHeight + people2_Layout.preferredHeight;
                item.preferredWidth = people1_Layout.preferredWidth;
            }
            else
            {
                RESOURCE_ENUM resourceID = RESOURCE_ENUM.None;
                switch (testGaugeIndexData.ChangeType)
                {
                    case 1:
                        resourceID = RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_review;
                        break;
                    case 3:
                        resourceID = RESOURCE_ENUM.IP_ThreeRangeGauge_Slider_review;
                        break;
                    case 4:
                        resourceID = RESOURCE_ENUM.IP_ThreeRangePositiveGauge_Slider_review;
                        break;
                    default:
                        resourceID = RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_review;
                        break;
                }

                // people2_Slider is not created on this path. Second-player calls need an earlier
                // compare init or a slider assigned in the scene.
                if (people1_Slider == null)
                {
                    GameObject temp = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(resourceID);
                    temp.transform.SetParent(content);
                    temp.transform.localScale = Vector3.one;
                    people1_Slider = temp.GetComponent<BaseGaugeSlider>();
                }

                people1_Slider.initUI(testGaugeIndexData, true);

                LayoutElement item = this.gameObject.GetComponent<LayoutElement>();

                LayoutElement people1_Layout = people1_Slider.gameObject.GetComponent<LayoutElement>();

                item.preferredHeight = people1_Layout.preferredHeight;
                item.preferredWidth = people1_Layout.preferredWidth;
            }
        }

        public void Clear()
        {
            // Resetting reruns initUI with the stored gauge index, and the effect depends on the
            // concrete slider type.
            people1_Slider.initUI(testGaugeIndexData,true);
        }
        public void ClearSecond()
        {
            people2_Slider.initUI(testGaugeIndexData,false);
        }

        public void UpdateProgress(HitData _hitData, bool isSecond)
        {
            // isSecond picks player two's slider; otherwise player one's slider receives the hit
            // data.
            if (isSecond)
            {
                people2_Slider.UpdateValue(_hitData);
            }
            else
            {
                people1_Slider.UpdateValue(_hitData);
            }
        }
        public void UpdateFirst(TestGaugeObject testGaugeObject)
        {
            // A null gauge object is logged and skipped, so the slider keeps whatever it showed
            // before.
            if(testGaugeObject == null)
            {
                MonoSingleton<LogManager>.Instance.error("UpdateFirst testGaugeObject is null");
                return;
            }
            people1_Slider.UpdateValue(testGaugeObject);
        }

        public void UpdateSecond(TestGaugeObject testGaugeObject)
        {
            // Same guard as UpdateFirst, applied to player two's slider.
            if (testGaugeObject == null)
            {
                MonoSingleton<LogManager>.Instance.error("UpdateSecond testGaugeObject is null");
                return;
            }
            people2_Slider.UpdateValue(testGaugeObject);
        }
    }
}
