/*
 * Drives a three-zone gauge made of Unity sliders: background sliders fill the left, centre and
 * right zones, and a cursor slider marks where a measured value falls. initUI must run first,
 * because it stores the gauge config and picks the player whose swing info UpdateValue(HitData)
 * reads. A value is placed on the cursor by linear mapping inside whichever range contains it,
 * each zone taking one third of the slider. clear restores the initUI state; clearPart only resets
 * the cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Calculate;
using zalroVex.Data;
using zalroVex.Graph;

namespace zalroVex.UI.Pad
{
    public class ThreeRangePositiveSlider : BaseGaugeSlider
    {
        public MT_Data_TestGaugeIndex data;

        public TestGaugeObject testGaugeObject;


        public Slider LeftMaxFrontSlider;
        public Slider LeftMaxBackSlider;

        public Slider RightMaxFrontSlider;
        public Slider RightMaxBackSlider;

        public Slider CenterRangeFrontSlider;
        public Slider CenterRangeBackSlider;
        public Slider CurSlider;

        public Text CurLabel;

        public Text TitleLabel;

        public GameObject RangeSignObjs;

        public Text LeftRangeLabel;
        public Text CenterRangeLabel;
        public Text RightRangeLabel;

        public People people;

        public bool isFirstPeople;
        public Image[] leftSliderItems;
        public Image[] centerSliderItems;
        public Image[] rightSliderItems;
        public Image[] curSliderItems;


        /// <summary>
        /// Picks player 0 or 1 from the PeopleMag list. With data whose ChangeType is 4, only the
        /// centre zone is filled, at 0.8 alpha, so just the centre decoration images are shown.
        /// Other ChangeType values change nothing but the player. With null data everything is
        /// zeroed and every decoration image is hidden.
        /// </summary>
        public override void initUI(MT_Data_TestGaugeIndex data, bool isFirstPeople)
        {
            this.data = data;

            this.isFirstPeople = isFirstPeople;

            if (isFirstPeople)
            {
                people = Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[0];
            }
            else
            {
                people = Client.Utils.MonoSingleton<PeopleMag>.Instance.G_PeopleList[1];
            }
            if (data != null)
            {
                if (data.ChangeType == 4)
                {
                    RangeSignObjs.gameObject.SetActive(true);

                    TitleLabel.text = data.GetLocalizedTestGaugeTitle();

                    LeftMaxFrontSlider.value = 0f;
                    LeftMaxBackSlider.value = 0f;

                    RightMaxFrontSlider.value = 0f;
                    RightMaxBackSlider.value = 0f;

                    CurSlider.value = 0f;
                    CurLabel.text = string.Empty;

                    CenterRangeFrontSlider.value = 1;
                    CenterRangeBackSlider.value = 1;

                    // Each image group is shown or hidden by whether its back or cursor slider is
                    // zero, so these calls must follow the value assignments above.
                    ChangeSliderItemActive(leftSliderItems, LeftMaxBackSlider.value);
                    ChangeSliderItemActive(centerSliderItems, CenterRangeBackSlider.value);
                    ChangeSliderItemActive(rightSliderItems, RightMaxBackSlider.value);
                    ChangeSliderItemActive(curSliderItems, CurSlider.value);

                    SetSliderAlpha(CenterRangeFrontSlider, 0.8f);
                    SetSliderAlpha(CenterRangeBackSlider, 0.8f);

                    LeftRangeLabel.text = data.GetLocalizedTestGaugeLeftName();
                    CenterRangeLabel.text = data.GetLocalizedTestGaugeCenterName();
                    RightRangeLabel.text = data.GetLocalizedTestGaugeRightName();
                }
            }
            else
            {
                TitleLabel.text = string.Empty;
                LeftMaxFrontSlider.value = 0f;
                LeftMaxBackSlider.value = 0f;

                RightMaxFrontSlider.value = 0f;
                RightMaxBackSlider.value = 0f;

                CurSlider.value = 0f;
                CurLabel.text = string.Empty;

                CenterRangeFrontSlider.value = 0f;
                CenterRangeBackSlider.value = 0f;

                LeftRangeLabel.text = string.Empty;
                CenterRangeLabel.text = string.Empty;
                RightRangeLabel.text = string.Empty;

                ChangeSliderItemActive(leftSliderItems, LeftMaxBackSlider.value);
                ChangeSliderItemActive(centerSliderItems, CenterRangeBackSlider.value);
                ChangeSliderItemActive(rightSliderItems, RightMaxBackSlider.value);
                ChangeSliderItemActive(curSliderItems, CurSlider.value);
            }

        }

        /// <summary>
        /// Reads the stored data field, so initUI must have been given non-null data first.
        /// Restores the centre zone to full opacity and appends the formatted current value to the
        /// title.
        /// </summary>
        public override void ShowGaugeInfo(TestGaugeObject _testGaugeObject)
        {
            // This returns when the given gauge object is null.
            if (_testGaugeObject == null)
            {
                return;
            }
            testGaugeObject = _testGaugeObject;

            float curValue      = _testGaugeObject.curValue;

            SetSliderAlpha(CenterRangeFrontSlider, 1);
            SetSliderAlpha(CenterRangeBackSlider, 1);

            TitleLabel.text = data.GetLocalizedTestGaugeTitle() + ": " + Utls.UIUtils.ScreenValueRangeStr(curValue, data);
        }

        /// <summary>
        /// Re-runs initUI with the stored data and player flag, so the next gauge update starts
        /// from the same base state.
        /// </summary>
        public override void clear()
        {
            initUI(data, isFirstPeople);
        }
        /// <summary>
        /// Only the cursor value and label are reset; curSliderItems keep their current visibility.
        /// </summary>
        public override void clearPart()
        {
            CurSlider.value = 0f;
            CurLabel.text = string.Empty;
        }

        /// <summary>
        /// 更新sliders
        /// </summary>
        /// <param name="_hitData"></param>

        public override void UpdateValue(HitData _hitData)
        {
            if (_hitData != null)
            {
                // The local data shadows the field, so the config is reached as this.data. It
                // needs people, which is set only by initUI.
                float data = TestCalculate.GetTestGauge((TestGaugeType)this.data.Type, _hitData, people.CurrentSwingUserInfo);

                float curSliderValue = 0;

                // The branches are checked in order: the left range includes both ends, while the
                // centre range excludes its lower end, so a value equal to both LeftRange[1] and
                // CenterRange[0] counts as left. Any value outside both the left and centre ranges
                // uses the right-range formula. For example, with CenterRange [10,20] a value of
                // 15 gives 1/3 + 1/3 * 5/10 = 0.5. With RightRange [20,30] a value of 25 gives 2/3
                // + 1/3 * 0.5 ≈ 0.833.
                if (data >= this.data.LeftRange[0] && data <= this.data.LeftRange[1])
                {
                    // The left formula scales the value by the range width but does not subtract
                    // LeftRange[0]. With LeftRange [0,10] a value of 5 gives 1/3 * 5/10 ≈ 0.167.
                    curSliderValue = 0.33333334f * data / (this.data.LeftRange[1] - this.data.LeftRange[0]);
                }
                else if (data > this.data.CenterRange[0] && data <= this.data.CenterRange[1])
                {
                    curSliderValue = 0.33333334f + 0.33333334f * (data - this.data.CenterRange[0]) / (this.data.CenterRange[1] - this.data.CenterRange[0]);
                }
                else
                {
                    curSliderValue = 0.6666667f + 0.33333334f * (data - this.data.RightRange[0]) / (this.data.RightRange[1] - this.data.RightRange[0]);
                }

                CurSlider.value = curSliderValue;
                // Shows the absolute value rounded to a whole number, so -7.6 displays as 8.
                CurLabel.text = string.Format("{0:0}", Mathf.Abs(data));

                ChangeSliderItemActive(curSliderItems, CurSlider.value);
            }
            else
            {
                Client.Utils.MonoSingleton<Client.Utils.LogManager>.Instance.error("Hit Data is null.");
            }
        }


        public override void UpdateValue(TestGaugeObject _testGaugeObject)
        {
            if (_testGaugeObject != null)
            {
                // tempCalValue places the cursor and fills its label. curValue only feeds the
                // title.
                float tempCalValue  = _testGaugeObject.tempCalValue;
                float curValue      = _testGaugeObject.curValue;

                // All three zone sliders are set full and opaque, so every decoration group
                // becomes visible once ChangeSliderItemActive runs below.
                LeftMaxFrontSlider.value = 1f;
                LeftMaxBackSlider.value = 1f;
        
                RightMaxFrontSlider.value = 1f;
                RightMaxBackSlider.value = 1f;

                CenterRangeFrontSlider.value = 1;
                CenterRangeBackSlider.value = 1;

                SetSliderAlpha(CenterRangeFrontSlider, 1);
                SetSliderAlpha(CenterRangeBackSlider, 1);

                // A zero curValue leaves the title as it was.
                if (curValue != 0)
                {
                    TitleLabel.text = data.GetLocalizedTestGaugeTitle() + ": " + Utls.UIUtils.ScreenValueRangeStr(curValue, data);
                }

                float curSliderValue = 0;

                // This uses the same zone mapping as UpdateValue(HitData), applied to
                // tempCalValue.
                if (tempCalValue >= data.LeftRange[0] && tempCalValue <= data.LeftRange[1])
                {
                    curSliderValue = 0.33333334f * tempCalValue / (data.LeftRange[1] - data.LeftRange[0]);
                }
                else if (tempCalValue > data.CenterRange[0] && tempCalValue <= data.CenterRange[1])
                {
                    curSliderValue = 0.33333334f + 0.33333334f * (tempCalValue - data.CenterRange[0]) / (data.CenterRange[1] - data.CenterRange[0]);
                }
                else
                {
                    curSliderValue = 0.6666667f + 0.33333334f * (tempCalValue - data.RightRange[0]) / (data.RightRange[1] - data.RightRange[0]);
                }

                CurSlider.value = curSliderValue;
                CurLabel.text = string.Format("{0:0}", Mathf.Abs(tempCalValue));


                ChangeSliderItemActive(leftSliderItems, LeftMaxBackSlider.value);
                ChangeSliderItemActive(centerSliderItems, CenterRangeBackSlider.value);
                ChangeSliderItemActive(rightSliderItems, RightMaxBackSlider.value);
                ChangeSliderItemActive(curSliderItems, CurSlider.value);
            }
            else
            {
                Client.Utils.MonoSingleton<Client.Utils.LogManager>.Instance.error("TestGaugeObject is null.");
            }
        }

        private void SetSliderAlpha(Slider slider, float alphaValue)
        {
            // Looks up the slider's "Fill Area/Fill" child image by name, so the slider's
            // hierarchy must keep those child names.
            Image image = slider.transform.FindChild("Fill Area").FindChild("Fill").GetComponent<Image>();
            // A zero duration applies the alpha at once, and passing true makes it ignore time
            // scale.
            image.CrossFadeAlpha(alphaValue, 0f, true);
        }

        /// <summary>
        /// The whole group shares one value. It is hidden only when the value is exactly 0 and
        /// shown for anything else, and SetActive is called only when the state actually changes.
        /// </summary>
        private void ChangeSliderItemActive(Image[] itemArray,float value)
        {
            foreach (var item in itemArray)
            {
                if (value == 0)
                {
                    if (item.gameObject.activeSelf)
                    {
                        item.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!item.gameObject.activeSelf)
                    {
                        item.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
