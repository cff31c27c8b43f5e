/*
 * Shows a centred two-sided gauge for one test index of one person: negative values fill the left
 * sliders and positive ones the right, each as a fraction of data.Max - data.Min. initUI must run
 * first, since it stores the index data and picks the first or second entry of PeopleMag's list,
 * and the later methods read both. ShowGaugeInfo and UpdateValue(TestGaugeObject) draw the
 * recorded left and right extremes, UpdateValue(HitData) draws the live value, and clear and
 * clearPart reset all or only the live part. Image groups are shown or hidden by whether their
 * slider is zero.
 */
using zalroVex.Calculate;
using zalroVex.Data;
using zalroVex.Graph;
using System;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;

namespace zalroVex.UI.Pad {
    public class TwoDirectionsGaugeSlider : BaseGaugeSlider {
        /// <summary>
        /// Index definition read for ID, ChangeType, Type, Min, Max and units; set only by initUI.
        /// </summary>
        public MT_Data_TestGaugeIndex data;
        public TestGaugeObject testGaugeObject;

        public Slider LeftMaxFrontSlider;
        public Slider LeftMaxBackSlider;
        public Slider RightMaxFrontSlider;
        public Slider RightMaxBackSlider;

        public Text LeftCurLabel;
        public Text RightCurLabel;
        public Slider LeftCurSlider;
        public Slider RightCurSlider;

        public Text TitleLabel;

        public Text LeftMaxLabel;

        public Text RightMaxLabel;

        public Text initValueLabel;

        /// <summary>
        /// Chooses entry 0 or 1 of PeopleMag's list in initUI and is kept so clear can rebuild the
        /// same person's gauge.
        /// </summary>
        public bool isFirstPeople;
        public People people;

        /// <summary>
        /// Image groups shown only while their slider is nonzero: the first two follow the back
        /// extreme sliders, the last two the live sliders.
        /// </summary>
        public Image[] leftSliderItems;
        public Image[] rightSliderItems;
        public Image[] leftCurItems;
        public Image[] rightCurItems;

        /// <summary>
        /// Resets the gauge for new index data; with data null every label is emptied and slider
        /// zeroed, but with data present and ChangeType other than 1 nothing besides the stored
        /// data and person changes.
        /// </summary>
        public override void initUI(MT_Data_TestGaugeIndex data, bool isFirstPeople) {
            this.data = data;
            this.isFirstPeople = isFirstPeople;

            if (isFirstPeople) {
                people = PeopleMag.Instance.G_PeopleList[0];
            } else {
                people = PeopleMag.Instance.G_PeopleList[1];
            }

            if (data != null) {
                if (data.ChangeType == 1) {

                    TitleLabel.text = data.GetLocalizedTestGaugeTitle();

                    LeftMaxFrontSlider.value = 0f;
                    LeftMaxBackSlider.value = 0f;
                    RightMaxFrontSlider.value = 0f;
                    RightMaxBackSlider.value = 0f;

                    // IDs 51, 52, 91 and 92 are measured around 90 rather than 0, so the centre
                    // label reads 90 plus the unit while the side labels start at 0.
                    if (data.ID == 51 || data.ID == 52 || data.ID == 91 || data.ID == 92) {
                        //小于90
                        LeftMaxLabel.text = string.Format("{0} {1:0}", data.GetLocalizedTestGaugeLeftName(), 0) + data.Unitsymbol;
                        //大于90
                        RightMaxLabel.text = string.Format("{0} {1:0}", data.GetLocalizedTestGaugeRightName(), 0) + data.Unitsymbol;

                        initValueLabel.text = "90" + data.Unitsymbol;

                    }else {
                        //小于0
                        LeftMaxLabel.text = string.Format("{0} {1:0}", data.GetLocalizedTestGaugeLeftName(), 0) + data.Unitsymbol;
                        //大于0
                        RightMaxLabel.text = string.Format("{0} {1:0}", data.GetLocalizedTestGaugeRightName(), 0) + data.Unitsymbol;

                        // Other indices show a bare 0 at the centre with no unit.
                        initValueLabel.text = "0";
                    }

                    LeftCurSlider.value = 0f;
                    RightCurSlider.value = 0f;
                    LeftCurLabel.text = string.Empty;
                    RightCurLabel.text = string.Empty;

                    // All sliders were just zeroed, so these calls hide every image group.
                    ChangeSliderItemActive(leftSliderItems, LeftMaxBackSlider.value);
                    ChangeSliderItemActive(rightSliderItems, RightMaxBackSlider.value);
                    ChangeSliderItemActive(leftCurItems, LeftCurSlider.value);
                    ChangeSliderItemActive(rightCurItems, RightCurSlider.value);
                }
            } else {
                TitleLabel.text = string.Empty;

                LeftMaxFrontSlider.value = 0f;
                LeftMaxBackSlider.value = 0f;
                RightMaxFrontSlider.value = 0f;
                RightMaxBackSlider.value = 0f;
                LeftMaxLabel.text = string.Empty;
                RightMaxLabel.text = string.Empty;
                initValueLabel.text = string.Empty;

                LeftCurSlider.value = 0f;
                RightCurSlider.value = 0f;
                LeftCurLabel.text = string.Empty;
                RightCurLabel.text = string.Empty;
                
                ChangeSliderItemActive(leftSliderItems, LeftMaxBackSlider.value);
                ChangeSliderItemActive(rightSliderItems, RightMaxBackSlider.value);
                ChangeSliderItemActive(leftCurItems, LeftCurSlider.value);
                ChangeSliderItemActive(rightCurItems, RightCurSlider.value);
            }
        }

        /// <summary>
        /// This returns when the given gauge object is null.
        /// </summary>
        public override void ShowGaugeInfo(TestGaugeObject _testGaugeObject) {
            if (_testGaugeObject == null)
                return;

            this.testGaugeObject = _testGaugeObject;

            float tempLeftGaugeValue = _testGaugeObject.leftValue;
            float tempRightGaugeValue = _testGaugeObject.rightValue;

            float tempStartGaugeValue = _testGaugeObject.startValue;

            // Nothing is redrawn unless ChangeType is 1. For IDs 51, 52, 91 and 92 the side labels
            // show 90 plus the extreme truncated toward zero, e.g. left -45.7 gives 45 and right
            // 30 gives 120; other IDs show the side name with the magnitude, so left -45.7 shows
            // 45.
            if (data.ChangeType == 1) {
                //滑块的数学
                if (data.ID == 51 || data.ID == 52 || data.ID == 91 || data.ID == 92) {
                    //小于90
                    LeftMaxLabel.text = string.Format("{0:f0}{1}", 90 + (int)(tempLeftGaugeValue), data.Unitsymbol);
                    //大于90
                    RightMaxLabel.text = string.Format("{0:f0}{1}", 90 + (int)(tempRightGaugeValue), data.Unitsymbol);
                } else {
                    //小于0
                    LeftMaxLabel.text = string.Format("{0} {1:0}{2}", data.GetLocalizedTestGaugeLeftName(), Mathf.Abs((int)(tempLeftGaugeValue)), data.Unitsymbol);
                    //大于0
                    RightMaxLabel.text = string.Format("{0} {1:0}{2}", data.GetLocalizedTestGaugeRightName(), (int)(tempRightGaugeValue), data.Unitsymbol);
                }

                //ID 51 52 53 91 92 $标题叠加值$
                if (data.ID == 51 || data.ID == 52 || data.ID == 53 || data.ID == 91 || data.ID == 92) {
                    // For IDs 51, 52, 53, 91 and 92 the title adds both truncated magnitudes, e.g.
                    // left -45.7 and right 30.2 give 45 + 30 = 75.
                    TitleLabel.text = string.Format("{0}: {1:f0}{2}", data.GetLocalizedTestGaugeTitle(), Mathf.Abs((int)(tempLeftGaugeValue)) + (int)(tempRightGaugeValue), data.Unitsymbol);
                }

                // Each slider takes a fraction of the full range: with Max 90 and Min -90 the
                // range is 180, so left -45 gives 0.25 and right 30 about 0.167; the right value
                // is used without Abs.
                LeftMaxFrontSlider.value = Mathf.Abs(tempLeftGaugeValue) / (data.Max - data.Min);
                LeftMaxBackSlider.value = Mathf.Abs(tempLeftGaugeValue) / (data.Max - data.Min);
                RightMaxFrontSlider.value = (tempRightGaugeValue) / (data.Max - data.Min);
                RightMaxBackSlider.value = (tempRightGaugeValue) / (data.Max - data.Min);

                // The live readout is reset, leaving the left label empty and the right label
                // showing 0.
                LeftCurSlider.value = 0f;
                LeftCurLabel.text = string.Empty;
                RightCurSlider.value = 0f;
                RightCurLabel.text = "0";
                
                ChangeSliderItemActive(leftSliderItems, LeftMaxBackSlider.value);
                ChangeSliderItemActive(rightSliderItems, RightMaxBackSlider.value);
                ChangeSliderItemActive(leftCurItems, LeftCurSlider.value);
                ChangeSliderItemActive(rightCurItems, RightCurSlider.value);
            }
        }

        public override void clear() {
            // Replays initUI with the stored data and person flag, so it resets exactly what
            // initUI resets.
            initUI(data, isFirstPeople);
        }

        /// <summary>
        /// Resets only the live sliders and labels; the extreme sliders, title and image groups
        /// keep their state.
        /// </summary>
        public override void clearPart() {  
            LeftCurSlider.value = 0f;
            RightCurSlider.value = 0f;
            LeftCurLabel.text = string.Empty;
            RightCurLabel.text = string.Empty;
        }

        public override void UpdateValue(HitData _hitData) {
            if (_hitData != null) {
                float tempGaugeValue = 0f;
                TestGaugeType tempTestGaugeType = (TestGaugeType)data.Type;
                // For the four turn types the live value is the person's stored counter chosen by
                // HitDataCounterType; other types compute it from the hit and the person's current
                // swing user info.
                if (tempTestGaugeType == TestGaugeType.HeadTurn
                    || tempTestGaugeType == TestGaugeType.SpineTurn
                    || tempTestGaugeType == TestGaugeType.PelvisTurn
                    || tempTestGaugeType == TestGaugeType.KneesTurn) {
                    tempGaugeValue = people.GetStoreValue((HitDataCounterType)data.HitDataCounterType);
                } else {
                    tempGaugeValue = TestCalculate.GetTestGauge((TestGaugeType)data.Type, _hitData, people.CurrentSwingUserInfo);
                }

                // Negative values go left and zero or positive go right, shown as magnitude: -12.6
                // with a 180 range sets the left slider to 0.07 and its label to 13, and exactly 0
                // shows 0 on the right with its slider at 0.
                if (tempGaugeValue < 0) {
                    RightCurSlider.value = 0f;
                    RightCurLabel.text = string.Empty;
                    LeftCurSlider.value = Mathf.Abs(tempGaugeValue) / (data.Max - data.Min);
                    LeftCurLabel.text = string.Format("{0:0}", Mathf.Abs(tempGaugeValue));
                } else {
                    LeftCurSlider.value = 0f;
                    LeftCurLabel.text = string.Empty;
                    RightCurSlider.value = Mathf.Abs(tempGaugeValue) / (data.Max - data.Min);
                    RightCurLabel.text = string.Format("{0:0}", Mathf.Abs(tempGaugeValue));
                }

                // Only the live image groups are refreshed here; the extreme groups keep their
                // last state.
                ChangeSliderItemActive(leftCurItems, LeftCurSlider.value);
                ChangeSliderItemActive(rightCurItems, RightCurSlider.value);

            } else {
                // A null hit is logged as an error and the gauge is left untouched.
                LogManager.Instance.error("Hit Data is null.");
            }
        }

        public override void UpdateValue(TestGaugeObject _testGaugeObject) {
            if (_testGaugeObject != null) {
                float tempLeftGaugeValue = _testGaugeObject.leftValue;
                float tempRightGaugeValue = _testGaugeObject.rightValue;

                float tempStartGaugeValue = _testGaugeObject.startValue;

                float tempCalValue = _testGaugeObject.tempCalValue;

                // Unlike ShowGaugeInfo, the title is refreshed for these IDs whatever the
                // ChangeType.
                if (data.ID == 51 || data.ID == 52 || data.ID == 53 || data.ID == 91 || data.ID == 92) {
                    TitleLabel.text = string.Format("{0}: {1:f0}{2}", data.GetLocalizedTestGaugeTitle(), Mathf.Abs((int)(tempLeftGaugeValue)) +
                                                                                                        (int)(tempRightGaugeValue), data.Unitsymbol);
                }

                // Extreme labels and sliders follow the same rules as ShowGaugeInfo and are
                // redrawn only for ChangeType 1.
                if (data.ChangeType == 1) {
                    //滑块的数学
                    if (data.ID == 51 || data.ID == 52 || data.ID == 91 || data.ID == 92) {
                        //小于90
                        LeftMaxLabel.text = string.Format("{0:f0}{1}", 90 + (int)(tempLeftGaugeValue), data.Unitsymbol);
                        //大于90
                        RightMaxLabel.text = string.Format("{0:f0}{1}", 90 + (int)(tempRightGaugeValue), data.Unitsymbol);
                    } else {
                        //小于0
                        LeftMaxLabel.text = string.Format("{0} {1:0}{2}", data.GetLocalizedTestGaugeLeftName(), Mathf.Abs((int)(tempLeftGaugeValue)), data.Unitsymbol);
                        //大于0
                        RightMaxLabel.text = string.Format("{0} {1:0}{2}", data.GetLocalizedTestGaugeRightName(), (int)(tempRightGaugeValue), data.Unitsymbol);
                    }

                    LeftMaxFrontSlider.value = Mathf.Abs(tempLeftGaugeValue) / (data.Max - data.Min);
                    LeftMaxBackSlider.value = Mathf.Abs(tempLeftGaugeValue) / (data.Max - data.Min);
                    RightMaxFrontSlider.value = (tempRightGaugeValue) / (data.Max - data.Min);
                    RightMaxBackSlider.value = (tempRightGaugeValue) / (data.Max - data.Min);
                }

                // The live value here is the object's tempCalValue, split left or right by sign as
                // in the HitData overload.
                if (tempCalValue < 0) {
                    RightCurSlider.value = 0f;
                    RightCurLabel.text = string.Empty;
                    LeftCurSlider.value = Mathf.Abs(tempCalValue) / (data.Max - data.Min);
                    LeftCurLabel.text = string.Format("{0:0}", Mathf.Abs(tempCalValue));
                } else {
                    LeftCurSlider.value = 0f;
                    LeftCurLabel.text = string.Empty;
                    RightCurSlider.value = Mathf.Abs(tempCalValue) / (data.Max - data.Min);
                    RightCurLabel.text = string.Format("{0:0}", Mathf.Abs(tempCalValue));
                }

                // All four image groups are refreshed, so the extreme groups follow their sliders
                // even when ChangeType skipped redrawing them.
                ChangeSliderItemActive(leftSliderItems, LeftMaxBackSlider.value);
                ChangeSliderItemActive(rightSliderItems, RightMaxBackSlider.value);
                ChangeSliderItemActive(leftCurItems, LeftCurSlider.value);
                ChangeSliderItemActive(rightCurItems, RightCurSlider.value);
            } else {
                LogManager.Instance.error("TestGaugeObject is null.");
            }
        }

        /// <summary>
        /// Compares exactly with 0, so any nonzero fraction, however small, shows the group;
        /// activeSelf is checked first so SetActive runs only when the state changes.
        /// </summary>
        private void ChangeSliderItemActive(Image[] itemArray, float value) {
            foreach (var item in itemArray) {
                if (value == 0.0f) {
                    if (item.gameObject.activeSelf) {
                        item.gameObject.SetActive(false);
                    }
                } else {
                    if (!item.gameObject.activeSelf) {
                        item.gameObject.SetActive(true);
                    }
                }
            }
        }

    }

}
