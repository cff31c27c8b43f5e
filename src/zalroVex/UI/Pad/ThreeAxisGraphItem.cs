/*
 * Lays out and drives a three-axis display that switches between two panels according to the
 * graph's Type. Types 10, 12 and 13 show the offset_COM panel with three ThreeAxisGraphBarItem
 * bars, while Type 14 shows the offset_WristAngle panel backed by a WristAxisGraphItem. init sizes
 * each bar, its title strip and its grid from GraphCommon values for the grid type, and for the
 * COM panel initialises each bar with its curve. The Update*AxisProgress methods then route each
 * value and limit pair to whichever panel init activated, and Clear resets both panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Graph;
using zalroVex.UI;
using zalroVex.UI.Pad;
using Client.TableConversion;

namespace zalroVex.UI.Pad
{
    public class ThreeAxisGraphItem : MonoBehaviour
    {
        public ThreeAxisGraphBarItem x_AxisBarItem;
        public ThreeAxisGraphBarItem z_AxisBarItem;
        public ThreeAxisGraphBarItem y_AxisBarItem;

        public GameObject     offset_COM;
        public GameObject     offset_WristAngle;
        public WristAxisGraphItem wristItem;

        /// <summary>
        /// Any other Type leaves both panels' active state as it was, so the Update methods then
        /// follow whatever the scene had active.
        /// </summary>
        public void init(MT_Data_Graph graphdata, GraphGridType _itemType)
        {
            if (graphdata.Type == 10 || graphdata.Type == 12 || graphdata.Type == 13)
            {
                offset_COM.gameObject.SetActive(true);
                offset_WristAngle.gameObject.SetActive(false);


                // Curves are matched by position in graphdata.GraphCurve: index 0 drives the x
                // bar, 1 the y bar and 2 the z bar. Extra curves are ignored, and a missing one
                // leaves its bar uninitialised.
                for (int i = 0; i < graphdata.GraphCurve.Count; ++i)
                {
                    int graphCurveId = graphdata.GraphCurve[i];

                    // The curve row is looked up by id in the curve table and passed to the bar's
                    // init, which uses it for the fill colour and the colour title.
                    MT_Data_GraphCurve curve = TableManager.Instance.TableGraphCurve.GetElement(graphCurveId);

                
                    if (i == 0)
                    {
                        SetAxisBarSize(_itemType, x_AxisBarItem.GetComponent<RectTransform>(), false);    
                        // The x and z bars are laid out vertically. The title strip gets
                        // titleHeight as its height, and the grid's bottom offset is that same
                        // value with zero elsewhere, so the grid fills the bar except a strip of
                        // that height along its bottom.
                        float titleHeight = GraphCommon.GetThreeAxisBarTitleHeight(_itemType);
                        x_AxisBarItem.titleTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, titleHeight);
                        x_AxisBarItem.gridTrans.offsetMin = new Vector2(0, titleHeight);
                        x_AxisBarItem.gridTrans.offsetMax = new Vector2(0, 0);

                        SetColorTitle(_itemType,x_AxisBarItem._colorItme,false);

                        x_AxisBarItem.init(graphdata, curve, _itemType);
                    }
                    else if (i == 1)
                    {
                        // The y bar reuses the title height as a width: its title strip is sized
                        // horizontally and its grid starts that far from the left edge. The whole
                        // bar is then moved to a grid-type-specific x position.
                        SetAxisBarSize(_itemType, y_AxisBarItem.GetComponent<RectTransform>(), true);
                        Vector2 sizeData = GraphCommon.GetThreeAxisBarSize(_itemType, true);
                        float titleWidth = GraphCommon.GetThreeAxisBarTitleHeight(_itemType);
                        y_AxisBarItem.titleTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, titleWidth);
                        y_AxisBarItem.gridTrans.offsetMin = new Vector2(titleWidth, 0);
                        y_AxisBarItem.gridTrans.offsetMax = new Vector2(0, 0);

                        SetColorTitle(_itemType,y_AxisBarItem._colorItme, true);

                        y_AxisBarItem.init(graphdata, curve, _itemType);
                        y_AxisBarItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(GraphCommon.GetYThreeAxisBarXposition(_itemType), 0);
                    }
                    else if (i == 2)
                    {
                        SetAxisBarSize(_itemType, z_AxisBarItem.GetComponent<RectTransform>(),false);
                        float titleHeight = GraphCommon.GetThreeAxisBarTitleHeight(_itemType);
                        z_AxisBarItem.titleTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, titleHeight);
                        z_AxisBarItem.gridTrans.offsetMin = new Vector2(0, titleHeight);
                        z_AxisBarItem.gridTrans.offsetMax = new Vector2(0, 0);

                        SetColorTitle(_itemType, z_AxisBarItem._colorItme, false);
                    
                        z_AxisBarItem.init(graphdata, curve, _itemType);
                    }

                }

                // Type 10 hides the z bar, leaving two axes; Types 12 and 13 show all three.
                if (graphdata.Type == 10)
                {
                    z_AxisBarItem.gameObject.SetActive(false);
                }
                else
                {
                    z_AxisBarItem.gameObject.SetActive(true);
                }
            }
            else if (graphdata.Type == 14)
            {


                offset_COM.gameObject.SetActive(false);
                offset_WristAngle.gameObject.SetActive(true);
                // The wrist item is initialised once before the loop, which zeroes its sliders and
                // labels. The loop then only sizes the wrist bars, titles and grids, using the
                // same index-to-axis mapping and layout rules as the COM branch.
                wristItem.init(graphdata,_itemType);

                for (int i = 0; i < graphdata.GraphCurve.Count; ++i)
                {
                    int graphCurveId = graphdata.GraphCurve[i];
                    MT_Data_GraphCurve curve = TableManager.Instance.TableGraphCurve.GetElement(graphCurveId);
                    if (i == 0)
                    {
                        SetAxisBarSize(_itemType, wristItem.xBar, false);

                        float titleHeight = GraphCommon.GetThreeAxisBarTitleHeight(_itemType);
                        wristItem.xTitle.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, titleHeight);
                        wristItem.xGrid.offsetMin = new Vector2(0, titleHeight);
                        wristItem.xGrid.offsetMax = new Vector2(0, 0);

                    }
                    else if (i == 1)
                    {
                        SetAxisBarSize(_itemType, wristItem.yBar, true);

                        float titleWidth = GraphCommon.GetThreeAxisBarTitleHeight(_itemType);
                        wristItem.yTitle.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, titleWidth);
                        wristItem.yGrid.offsetMin = new Vector2(titleWidth, 0);
                        wristItem.yGrid.offsetMax = new Vector2(0, 0);
                        wristItem.yBar.anchoredPosition = new Vector2(GraphCommon.GetYThreeAxisBarXposition(_itemType), 0);

                    }
                    else if (i == 2)
                    {
                        SetAxisBarSize(_itemType, wristItem.zBar, false);
                        float titleHeight = GraphCommon.GetThreeAxisBarTitleHeight(_itemType);
                        wristItem.zTitle.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, titleHeight);
                        wristItem.zGrid.offsetMin = new Vector2(0, titleHeight);
                        wristItem.zGrid.offsetMax = new Vector2(0, 0);
                    }

                }

                //z轴的不需要展示
                wristItem.zBar.gameObject.SetActive(false);

            }

        }




        public void SetAxisPosition(GraphGridType _itemType, RectTransform title, RectTransform grid)
        {
            
        }


        /// <summary>
        /// Sets both width and height from GraphCommon.GetThreeAxisBarSize, where isY selects the
        /// size for the y bar.
        /// </summary>
        public void SetAxisBarSize(GraphGridType _itemType,RectTransform rectTrans, bool isY)
        {
            Vector2 sizeData = GraphCommon.GetThreeAxisBarSize(_itemType, isY);
            rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sizeData.x);
            rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sizeData.y);
        }

        /// <summary>
        /// Sizes a bar's colour title to GetColorTilteWidth. GraphCommon sizes its colour sprite
        /// and value label only when both are assigned.
        /// </summary>
        private void SetColorTitle(GraphGridType _itemType,GraphYValueColorItem item,bool isY)
        {
            item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetColorTilteWidth(_itemType,isY));
            if (item.colorSprite != null && item.valueLabel != null)
            {
                GraphCommon.GetTitleColorSpriteSize(_itemType, item.colorSprite.GetComponent<RectTransform>(), item.valueLabel);
            }
        }

        private static void SetTitleColorLabelSize(GraphGridType itemType,Text _label)
        {
            RectTransform rect = _label.GetComponent<RectTransform>();
            if (itemType == GraphGridType.SimpleVec)
            {
                _label.fontSize = 12;
            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                _label.fontSize = 10;
            }
            else if (itemType == GraphGridType.SimpleBig)
            {
                _label.fontSize = 14;
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                _label.fontSize = 30;
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                _label.fontSize = 12;
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                _label.fontSize = 24;
            }
        }

        /// <summary>
        /// Width of a colour title for the grid type, wider for x and z than for y; for example,
        /// SimpleVec gives 155 or 80. Grid types not listed return 0.
        /// </summary>
        private float GetColorTilteWidth(GraphGridType itemType, bool isY)
        {
            float width = 0;
            if (itemType == GraphGridType.SimpleVec)
            {
                width = !isY ? 155 : 80;
            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                width = !isY ? 85 : 60;
            }
            else if (itemType == GraphGridType.SimpleBig)
            {
                width = !isY ? 300 : 150;
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                width = !isY ? 600 : 150;
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                width = !isY ? 300 : 100;
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                width = !isY ? 300 : 100;
            }
            return width;
        }



        /// <summary>
        /// Routing depends on offset_WristAngle's active state as set by init. When it is inactive,
        /// the value and limits go to the x bar; when active, they go to the wrist item's flexion
        /// and extension pair. offset_WristAngle must be assigned, since it is read even when the
        /// bar exists.
        /// </summary>
        public void UpdateXAxisProgress(float value, float[] limitValueArray)
        {
            if (x_AxisBarItem != null && offset_WristAngle.activeSelf == false)
            {
                x_AxisBarItem.UpdateProgress(value);
                x_AxisBarItem.RefreshDataLimitValue(limitValueArray);
            }
            else if (wristItem != null && offset_WristAngle.activeSelf == true)
            {
                wristItem.UpdateXProgress(value);
                wristItem.RefreshXLimitValue(limitValueArray);
            }
        }

        /// <summary>
        /// Same routing as the x axis, to the y bar or to the wrist's ulnar and radial pair.
        /// </summary>
        public void UpdateYAxisProgress(float value, float[] limitValueArray)
        {
            if (y_AxisBarItem != null && offset_WristAngle.activeSelf == false)
            {
                y_AxisBarItem.UpdateProgress(value);
                y_AxisBarItem.RefreshDataLimitValue(limitValueArray);
            }
            else if (wristItem != null && offset_WristAngle.activeSelf == true)
            {
                wristItem.UpdateYProgress(value);
                wristItem.RefreshYLimitValue(limitValueArray);
            }
           
        }


        /// <summary>
        /// Same routing again. In the COM panel this updates the z bar even while Type 10 has it
        /// hidden. In the wrist panel it updates the supination and pronation pair even though the
        /// wrist zBar is hidden.
        /// </summary>
        public void UpdateZAxisProgress(float value, float[] limitValueArray)
        {
            if (z_AxisBarItem != null && offset_WristAngle.activeSelf==false)
            {
                z_AxisBarItem.UpdateProgress(value);
                z_AxisBarItem.RefreshDataLimitValue(limitValueArray);
            }
            else if (wristItem != null && offset_WristAngle.activeSelf == true)
            {
                wristItem.UpdateZProgress(value);
                wristItem.RefreshZLimitValue(limitValueArray);
            }
        }

        /// <summary>
        /// Clears every assigned bar and the wrist item whichever panel is active; null references
        /// are skipped.
        /// </summary>
        public void Clear()
        {
            if (x_AxisBarItem != null)
            {
                x_AxisBarItem.Clear();
            }

            if (y_AxisBarItem != null)
            {
                y_AxisBarItem.Clear();
            }

            if (z_AxisBarItem != null)
            {
                z_AxisBarItem.Clear();
            }

            if (wristItem != null)
            {
                wristItem.Clear();
            }
        }
    }
}
