/*
 * Static layout and text helpers for graph panels; the class holds no state of its own. Most
 * methods branch on GraphGridType and either return fixed pixel sizes, positions and font sizes or
 * write them straight onto the Unity UI components the caller passes in. The formatting helpers
 * turn a signed value into its magnitude followed by a direction letter in a Unity rich-text color
 * tag, and the color of positive values depends on SkinManager's current skin. The last group
 * decides whether a graph may be shown, using ClientConfig and a check that every curve of the
 * graph fits the swing data's model type.
 */
using Client.Language;
using Client.Skin;
using Client.TableConversion;
using Client.Utils;
using zalroVex.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// Only static members, so every call works only on its arguments and on the global singletons
    /// it reads (SkinManager, Base.It.ConfigData, ClientConfig, TableManager).
    /// </summary>
    public class GraphCommon : object
    {
        /// <summary>
        /// Maps a layout type to a line count. CompareVec and CompareVecBig give 5, SimpleBig and
        /// SimpleFull give 6, and SimpleVec, SimpleHorizontal and any other type give 4.
        /// </summary>
        public static int GetLineSize(GraphGridType itemType)
        {
            if(itemType == GraphGridType.SimpleVec)
            {
                return 4;
            }
            else if(itemType == GraphGridType.CompareVec)
            {
                return 5;
            }
            else if(itemType == GraphGridType.CompareVecBig)
            {
                return 5;
            }
            else if(itemType == GraphGridType.SimpleBig)
            {
                return 6;
            }
            else if(itemType == GraphGridType.SimpleHorizontal)
            {
                return 4;
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                return 6;
            }
            // Any type not matched above, including values added to the enum later, falls back to
            // 4.
            return 4;
        }


        /// <summary>
        /// Returns the localized unit label for a graph unit. Only AngularVelocity, Angle and
        /// MMLength have labels; any other unit gets an empty string.
        /// </summary>
        public static string GetUnitString(GraphUnitEnum type,bool isMetri)
        {
            string strResult = string.Empty;
            if(type == GraphUnitEnum.AngularVelocity)
            {
                return LanguageCommon.GetValue("Common.Unit.AngularVelocity","Error Language!");
            }
            else if(type == GraphUnitEnum.Angle)
            {
                return LanguageCommon.GetValue("Common.Unit.Angle","Error Language!");
            }
            else if(type == GraphUnitEnum.MMLength)
            {
                // For MMLength, isMetri picks the metric key when true and the inch key when
                // false; the angle units ignore the flag.
                if (!isMetri)
                {
                    return LanguageCommon.GetValue("Common.Unit.Length.Inch","Error Language!");
                }
                else
                {
                    return LanguageCommon.GetValue("Common.Unit.Length.Metric", "Error Language!");
                }
                
            }
            return strResult;
        }

        /// <summary>
        /// Pixel width and height of the render texture for each layout. An unknown type gets
        /// Vector2.one, a 1x1 size, instead of an error.
        /// </summary>
        public static Vector2 GetRenderTextureSize(GraphGridType itemType)
        {
            
            if (itemType == GraphGridType.SimpleVec)
            {
                return new Vector2(300, 100);
            }
            else if (itemType == GraphGridType.SimpleBig)
            {
                return new Vector2(478, 240);
            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                return new Vector2(149, 60);
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                return new Vector2(1171, 400);
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                return new Vector2(467, 162);
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                return new Vector2(1192, 208);
            }
            return Vector2.one;
        }

        /// <summary>
        /// Offset of the render texture from its bottom-left anchor, paired with
        /// GetRenderTextureSize. Only SimpleFull depends on the screen; every other layout has a
        /// fixed position.
        /// </summary>
        public static Vector2 GetRenderTexturePositon(GraphGridType itemType)
        {
            if (itemType == GraphGridType.SimpleVec)
            {
                return new Vector2(33, 43);
            }
            else if (itemType == GraphGridType.SimpleBig)
            {
                return new Vector2(53, 86);
            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                return new Vector2(22, 42);
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                // Screen aspect ratio, for example 1920/1080 ≈ 1.778 or 1280/800 = 1.6.
                float ar = (float)Screen.width / (float)Screen.height;
                float ar1 = 1.6f;

                // Each ratio is matched within 0.01, so small rounding differences in resolution
                // still match. A 16:10 screen gets x = 81, a 16:9 screen gets x = 150, and every
                // other ratio falls back to the 16:10 position.
                if(Mathf.Abs(ar - ar1) < 0.01f)
                {
                    return new Vector2(81, 140);
                }
                else if(Mathf.Abs(ar - (float)16 / 9) < 0.01f)
                {
                    return new Vector2(150, 140);
                }
                return new Vector2(81, 140);
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                return new Vector2(48, 54);
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                return new Vector2(78, 60);
            }
            return Vector2.one;
        }

        /// <summary>
        /// Sizes and places the graph's render-texture rect in one call. It returns the size and
        /// writes the position into texturelocalposition, so the caller gets both values.
        /// </summary>
        public static Vector2 GetRenderTextureSize(GraphGridType itemType,RectTransform trans,ref Vector2 texturelocalposition)
        {
            Vector2 sizeDelta = GetRenderTextureSize(itemType);
            texturelocalposition = GetRenderTexturePositon(itemType);
            // Both anchors are set to the parent's bottom-left corner. With equal anchors,
            // offsetMax minus offsetMin is the rect's size, so the next two lines make it exactly
            // sizeDelta pixels.
            trans.anchorMax = new Vector2(0, 0);
            trans.anchorMin = new Vector2(0, 0);
            trans.offsetMax = new Vector2(sizeDelta.x, sizeDelta.y);
            trans.offsetMin = new Vector2(0, 0);
            // The position is applied after the offsets, so it moves the rect that was already
            // sized without changing its size. For SimpleVec the rect ends up 300x100 at (33, 43).
            trans.anchoredPosition = texturelocalposition;
            return sizeDelta;
        }

        /// <summary>
        /// Sets font size and width/height of an axis label under its current anchors. An unknown
        /// layout type leaves the label unchanged.
        /// </summary>
        public static void SetAxisLabelSize(GraphGridType itemType,Text _axisLabel)
        {
            if (itemType == GraphGridType.SimpleVec)
            {
                _axisLabel.fontSize = 10;
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 30);
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 20);

            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                _axisLabel.fontSize = 8;
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 20);
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 10);
            }
            else if (itemType == GraphGridType.SimpleBig)
            {
                _axisLabel.fontSize = 16;
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 56);
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 37);
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                _axisLabel.fontSize = 30;
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 80);
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                _axisLabel.fontSize = 16;
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 45);
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 37);
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                _axisLabel.fontSize = 24;
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 45);
                _axisLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 37);
            }
        }

        /// <summary>
        /// Lays out the legend text next to its color swatch. Only the font size depends on the
        /// layout; the rect layout below runs for any type.
        /// </summary>
        private static void SetTitleColorLabelSize(GraphGridType itemType, float imageWidth,Text _label)
        {
            RectTransform textRect = _label.GetComponent<RectTransform>();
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
            // The text stretches over the whole parent with its pivot on the left-middle edge.
            textRect.anchorMin = new Vector2(0, 0);
            textRect.anchorMax = new Vector2(1, 1);
            textRect.pivot = new Vector2(0, 0.5f);
            textRect.offsetMax = new Vector2(0, 0);
            // The left inset skips the swatch plus a 5-pixel gap. For SimpleVec the 10-pixel
            // swatch gives a text start at x = 15.
            textRect.offsetMin = new Vector2(imageWidth + 5, 0);//left and bottom
        }

        /// <summary>
        /// Sizes a legend entry's square color swatch for the layout and then lays out its label
        /// with the same width, so the text always starts just past the swatch. An unknown layout
        /// changes neither the swatch nor the label.
        /// </summary>
        public static void GetTitleColorSpriteSize(GraphGridType itemType, RectTransform rectTrans,Text _label)
        {
            if (itemType == GraphGridType.SimpleVec)
            {
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 10);
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 10);
                SetTitleColorLabelSize(itemType, 10, _label);
            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 5);
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 5);
                SetTitleColorLabelSize(itemType, 5,_label);
            }
            else if (itemType == GraphGridType.SimpleBig)
            {
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 14);
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 14);
                SetTitleColorLabelSize(itemType,14,_label);
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 18);
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 18);
                SetTitleColorLabelSize(itemType, 18,_label);
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 14);
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 14);
                SetTitleColorLabelSize(itemType, 14,_label);
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 14);
                rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 14);
                SetTitleColorLabelSize(itemType, 14,_label);
            }
        }

        /// <summary>
        /// Sets the X-axis label's font size and makes its rect a fixed box at the bottom-left
        /// anchor. The blocks are separate ifs rather than else-ifs, but the types are distinct, so
        /// at most one runs.
        /// </summary>
        public static void SetXAxisLabel(GraphGridType itemType,Text _axisLabel)
        {
            if (itemType == GraphGridType.SimpleVec)
            {
                _axisLabel.fontSize = 10;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0,0);
                rect.anchorMin = new Vector2(0,0);
                // offsetMax minus a zero offsetMin gives the label box size, here 20x20.
                rect.offsetMax = new Vector2(20,20);
                rect.offsetMin = new Vector2(0,0);
            }
            // Compared with SetYAxisLabel, this layout gets font size 5 here instead of 8;
            // SimpleVec is 20 wide here instead of 30, and SimpleFull uses font 24 instead of 30.
            if(itemType == GraphGridType.SimpleHorizontal)
            {
                _axisLabel.fontSize = 5;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(20, 20);
                rect.offsetMin = new Vector2(0, 0);
            }
            if(itemType == GraphGridType.SimpleBig)
            {
                _axisLabel.fontSize = 16;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(56,37);
                rect.offsetMin = new Vector2(0, 0);
            }
            if(itemType == GraphGridType.SimpleFull)
            {
                _axisLabel.fontSize = 24;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(80,50);
                rect.offsetMin = new Vector2(0, 0);
            }
            if(itemType == GraphGridType.CompareVec)
            {
                _axisLabel.fontSize = 14;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(45,37);
                rect.offsetMin = new Vector2(0, 0);
            }
            if(itemType == GraphGridType.CompareVecBig)
            {
                _axisLabel.fontSize = 16;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(45,37);
                rect.offsetMin = new Vector2(0, 0);
            }
        }

        /// <summary>
        /// Same anchoring scheme as SetXAxisLabel, with the Y-axis sizes for each layout. An
        /// unknown type leaves the label unchanged.
        /// </summary>
        public static void SetYAxisLabel(GraphGridType itemType,Text _axisLabel)
        {
            if (itemType == GraphGridType.SimpleVec)
            {
                _axisLabel.fontSize = 10;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(30, 20);
                rect.offsetMin = new Vector2(0, 0);
            }
            if (itemType == GraphGridType.SimpleHorizontal)
            {
                _axisLabel.fontSize = 8;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(20, 20);
                rect.offsetMin = new Vector2(0, 0);
            }
            if (itemType == GraphGridType.SimpleBig)
            {
                _axisLabel.fontSize = 16;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(56, 37);
                rect.offsetMin = new Vector2(0, 0);
            }
            if (itemType == GraphGridType.SimpleFull)
            {
                _axisLabel.fontSize = 30;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(80, 50);
                rect.offsetMin = new Vector2(0, 0);
            }
            if (itemType == GraphGridType.CompareVec)
            {
                _axisLabel.fontSize = 14;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(45, 37);
                rect.offsetMin = new Vector2(0, 0);
            }
            if (itemType == GraphGridType.CompareVecBig)
            {
                _axisLabel.fontSize = 16;
                RectTransform rect = _axisLabel.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0, 0);
                rect.anchorMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(45, 37);
                rect.offsetMin = new Vector2(0, 0);
            }
        }


        /// <summary>
        /// Places the legend grid and sizes its cells from the number of curves in the graph.
        /// graphData.GraphCurve.Count is read before any branch, so graphData and its curve list
        /// must exist.
        /// </summary>
        public static void RefreshTitleColorGrid(GridLayoutGroup titleGrid, GraphGridType itemType,MT_Data_Graph graphData)
        {
            int len = graphData.GraphCurve.Count;
            RectTransform rectTrans = titleGrid.GetComponent<RectTransform>();
            if (itemType == GraphGridType.SimpleVec)
            {
                // Left-middle pivot, so anchoredPosition fixes the grid's left edge and vertical
                // center.
                rectTrans.pivot = new Vector2(0, 0.5f);
                rectTrans.anchoredPosition = new Vector2(28, 31);
                float size = 322f / (len >= 2 ? 2 : 1);
                // For SimpleVec the cell width is fixed at 155 whatever the curve count, and the
                // Flexible constraint lets the grid wrap cells into as many rows as fit.
                titleGrid.cellSize = new Vector2(155, 14);
                titleGrid.constraint = GridLayoutGroup.Constraint.Flexible;
            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                rectTrans.pivot = new Vector2(0, 0.5f);
                rectTrans.anchoredPosition = new Vector2(16, 30);
                // Integer math: with two or more curves each cell is 82 wide, with zero or one
                // curve it is 164.
                int size = 82 * 2 / (len >= 2 ? 2 : 1);
                titleGrid.cellSize = new Vector2(size, 12);
                titleGrid.constraint = GridLayoutGroup.Constraint.Flexible;
            }
            else if (itemType == GraphGridType.SimpleBig)
            {
                rectTrans.pivot = new Vector2(0, 0.5f);
                rectTrans.anchoredPosition = new Vector2(48, 56.8f);
                // Integer division: with more than one curve the width is 492 / 4 = 123 and four
                // cells share one row; with zero or one curve the single cell is 492 wide.
                int size = (478 + 14) / (len > 1 ? 4 : 1);
                titleGrid.cellSize = new Vector2(size, 40);
                // FixedRowCount with a count of 1 keeps every legend entry on a single row.
                titleGrid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                titleGrid.constraintCount = 1;
            }
            else if (itemType == GraphGridType.SimpleFull)
            {
                rectTrans.pivot = new Vector2(0, 0.5f);
                rectTrans.anchoredPosition = new Vector2(79.2f, 92);
                // Float math: more than one curve gives 1200.8 / 4 = 300.2 per cell; one curve
                // gives the full 1200.8.
                float size = (1171 + 29.8f) / (len > 1 ? 4 : 1);
                titleGrid.cellSize = new Vector2(size, 68);
                titleGrid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                titleGrid.constraintCount = 1;
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                rectTrans.pivot = new Vector2(0, 0.5f);
                rectTrans.anchoredPosition = new Vector2(48.8f, 33.5f);
                // More than one curve gives 471.2 / 4 = 117.8 per cell.
                float size = (467 + 4.2f) / (len > 1 ? 4 : 1);
                titleGrid.cellSize = new Vector2(size, 33);
                titleGrid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                titleGrid.constraintCount = 1;
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                rectTrans.pivot = new Vector2(0, 0.5f);
                rectTrans.anchoredPosition = new Vector2(75, 45);
                // Both operands are integers, so 1205 / 4 truncates to 301 before it becomes the
                // float cell width.
                float size = (1192 + 13) / (len > 1 ? 4 : 1);
                titleGrid.cellSize = new Vector2(size, 46);
                titleGrid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                titleGrid.constraintCount = 1;
            }
        }

        /// <summary>
        /// Formats an angle as a rounded whole number. A non-zero value gets a colored degree sign
        /// after it; exactly zero gives the bare "0".
        /// </summary>
        public static string getKeyDegreeString(float value)
        {
            string strResult = string.Empty;
            if (value != 0)
            {
                // Mathf.RoundToInt runs before the text is built, so 12.6 becomes "13" followed by
                // the colored degree sign. A non-zero value that rounds to zero, such as 0.3,
                // still gets the sign.
                strResult = string.Format("{0:F0}", Mathf.RoundToInt(value) + "<color=#00cc00>°</color>");
            }
            else
            {
                strResult = string.Format("{0:F0}", Mathf.RoundToInt(value));
            }
            return strResult;
        }

        /// <summary>
        /// Shows the magnitude with no decimals, followed by a direction letter: negative values
        /// get a green "A" and positive values a "T" whose color depends on the skin. Zero gives
        /// just "0".
        /// </summary>
        public static string getKeySideTiltdString(float value)
        {
            float fSign = Mathf.Sign(value);
            float f = Mathf.Abs(value);
            string strResult = "0";

            if (value < 0)
            {
                // F0 rounds the magnitude, so -12.6 becomes "13 <color=#00cc00>A</color>".
                strResult = string.Format("{0:F0}", f) + " <color=#00cc00>A</color>";
                
            }
            else if (value > 0)
            {
                // The Normal skin shows positive values in #ffff00; every other skin uses #ffa500.
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    strResult = string.Format("{0:F0}", f) + " <color=#ffff00>T</color>";
                }
                else
                {
                    strResult = string.Format("{0:F0}", f) + " <color=#ffa500>T</color>";
                }
                
            }
            else
            {
                strResult = string.Format("{0:F0}", f);
            }
            return strResult;
        }

        /// <summary>
        /// Same scheme as the side-tilt formatter, with the letters "B" for negative and "F" for
        /// positive.
        /// </summary>
        public static string getKeyForwardTiltString(float value)
        {
            float fSign = Mathf.Sign(value);
            float f = Mathf.Abs(value);
            string strResult = "0";

            if (value < 0)
            {
                
                // The negative letter here is always #ffff00 and does not change with the skin.
                strResult = string.Format("{0:F0}", f) + " <color=#ffff00>B</color>";
            }
            else if (value > 0)
            {
                // A positive value uses #ffff00 under the Normal skin and #ffa500 otherwise.
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    strResult = string.Format("{0:F0}", f) + " <color=#ffff00>F</color>";
                }
                else
                {
                    strResult = string.Format("{0:F0}", f) + " <color=#ffa500>F</color>";
                }
            }
            else
            {
                strResult = string.Format("{0:F0}", f);
            }
            return strResult;
        }

        /// <summary>
        /// Same scheme again, with a green "C" for negative values and a skin-colored "O" for
        /// positive ones. Zero gives "0".
        /// </summary>
        public static string getKeyTurnString(float value)
        {
            float fSign = Mathf.Sign(value);
            float f = Mathf.Abs(value);
            string strResult = "0";

            if (value < 0)
            {
                strResult = string.Format("{0:F0}", f) + " <color=#00cc00>C</color>";
            }
            else if (value > 0)
            {
                
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    strResult = string.Format("{0:F0}", f) + " <color=#ffff00>O</color>";
                }
                else
                {
                    strResult = string.Format("{0:F0}", f) + " <color=#ffa500>O</color>";
                }
            }
            else
            {
                strResult = string.Format("{0:F0}", f);
            }
            return strResult;
        }

        /// <summary>
        /// Drops the sign and always appends " Degrees", so -7.4 and 7.4 both give "7 Degrees" and
        /// zero gives "0 Degrees".
        /// </summary>
        public static string getSpineTurnString(float value)
        {
            float f = Mathf.Abs(value);
            string strResult = "0";
            strResult = string.Format("{0:F0}", f) + " Degrees";

            return strResult;
        }


        /// <summary>
        /// The next three wrappers fix the move type, so they can be passed where a formatter
        /// taking only the value is expected.
        /// </summary>
        public static string getKeyMoveStringSway(float value)
        {
            return getKeyMoveString(value, SkeleMoveType.Sway);
        }
        public static string getKeyMoveStringThrust(float value)
        {
            return getKeyMoveString(value, SkeleMoveType.Thrust);
        }
        public static string getKeyMoveStringLift(float value)
        {
            return getKeyMoveString(value, SkeleMoveType.Lift);
        }

        /// <summary>
        /// Formats a displacement with one decimal place and a letter chosen by move type and sign.
        /// Any move type other than Sway, Thrust or Lift leaves the initial "0" for non-zero
        /// values.
        /// </summary>
        public static string getKeyMoveString(float value,SkeleMoveType moveType)
        {
            float fSign = Mathf.Sign(value);
            float f = Mathf.Abs(value);
            string strResult = "0";

            // A negative value always uses #00cc00. Sway gives "A", Thrust gives "B" and Lift
            // gives "D"; for example -3.46 with Sway gives "3.5 <color=#00cc00>A</color>".
            if (value < 0)
            {
                if (moveType == SkeleMoveType.Sway)
                {
                    strResult = string.Format("{0:F1}", f) + (Base.It.ConfigData.isMetricUnit ? "" : "") + " <color=#00cc00>A</color>";
                }
                if (moveType == SkeleMoveType.Thrust)
                {
                    strResult = string.Format("{0:F1}", f) + (Base.It.ConfigData.isMetricUnit ? "" : "") + " <color=#00cc00>B</color>";
                }
                if (moveType == SkeleMoveType.Lift)
                {
                    strResult = string.Format("{0:F1}", f) + (Base.It.ConfigData.isMetricUnit ? "" : "") + " <color=#00cc00>D</color>";
                }
            }
            else if (value > 0)
            {
                // A positive value gets "T", "F" or "U" for Sway, Thrust or Lift, in #ffff00 under
                // the Normal skin and #ffa500 under any other skin.
                if (moveType == SkeleMoveType.Sway)
                {
                    if(SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                    {
                        strResult = string.Format("{0:F1}", f)  + " <color=#ffff00>T</color>";
                    }
                    else
                    {
                        strResult = string.Format("{0:F1}", f) + " <color=#ffa500>T</color>";
                    }
                    
                }
                if (moveType == SkeleMoveType.Thrust)
                {
                    if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                    {
                        strResult = string.Format("{0:F1}", f) + " <color=#ffff00>F</color>";
                    }
                    else
                    {
                        strResult = string.Format("{0:F1}", f) + " <color=#ffa500>F</color>";
                    }
                }
                if (moveType == SkeleMoveType.Lift)
                {
                    if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                    {
                        strResult = string.Format("{0:F1}", f) + " <color=#ffff00>U</color>";
                    }
                    else
                    {
                        strResult = string.Format("{0:F1}", f) + " <color=#ffa500>U</color>";
                    }
                }
            }
            else
            {
                // Exactly zero drops both the decimal and the letter and gives "0", not "0.0".
                strResult = string.Format("{0:F0}", f);
            }
            return strResult;
        }

        /// <summary>
        /// 高点用
        /// </summary>
        public static string getKeyMoveStringSwayThreshold(float value)
        {
            // Fixes the move type for the threshold formatter. isValid keeps its default of true,
            // so the letter is always colored.
            return getKeyMoveStringThreshold(value, SkeleMoveType.Sway);
        }
        public static string getKeyMoveStringThrustThreshold(float value)
        {
            return getKeyMoveStringThreshold(value, SkeleMoveType.Thrust);
        }
        public static string getKeyMoveStringLiftThreshold(float value)
        {
            return getKeyMoveStringThreshold(value, SkeleMoveType.Lift);
        }

        /// <summary>
        /// 高点用非运动图
        /// </summary>
        public static string getKeyMoveStringThreshold(float value, SkeleMoveType moveType,bool isValid = true)
        {
            // With the metric setting on, the value is scaled by 2.54 before anything else, so the
            // sign test and the printed number both use the scaled value; 2.0 with Thrust gives
            // 5.08 and prints "5.1" followed by the F tag.
            if (Base.It.ConfigData.isMetricUnit)
            {
                value = value * 2.54f;
            }
            float fSign = Mathf.Sign(value);
            float f = Mathf.Abs(value);
            string strResult = "0";
            //失效的颜色
            string invalidColor = "#696969";
            //有效的颜色
            string activeColor = "#00cc00";
            // Rich-text template: {0} receives the color code and {1} receives the direction
            // letter.
            string strColor = "<color={0}>{1}</color>";
            if (value < 0)
            {
               
                // Negative values always use #00cc00 whatever the skin.
                activeColor = "#00cc00";
                string activeString = string.Empty;
                if (moveType == SkeleMoveType.Sway)
                {
                    activeString = "A";
                }
                else if(moveType == SkeleMoveType.Thrust)
                {
                    activeString = "B";
                }
                else if(moveType == SkeleMoveType.Lift)
                {
                    activeString = "D";
                }
                
                // When isValid is false the letter is shown bare, with no color tag, so it takes
                // the Text component's own color.
                string lastSring = isValid ? string.Format(strColor, activeColor,activeString) : activeString;
                strResult = string.Format("{0:F1}", f) + (Base.It.ConfigData.isMetricUnit ? "" : "") + " " + lastSring;
            }
            else if (value > 0)
            {
                string activeString = string.Empty;
                // Positive values pick their color from the skin before the letter is chosen:
                // #ffff00 for Normal, #ffa500 otherwise.
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    activeColor = "#ffff00";   
                }
                else
                {
                    activeColor = "#ffa500";
                }

                if (moveType == SkeleMoveType.Sway)
                {
                    activeString = "T";
                }
                else if (moveType == SkeleMoveType.Thrust)
                {
                    activeString = "F";
                }
                else if (moveType == SkeleMoveType.Lift)
                {
                    activeString = "U";
                }

                // An unlisted move type leaves activeString empty, so the result is the number
                // followed by a space and, when isValid is true, an empty color tag.
                string lastSring = isValid ? string.Format(strColor, activeColor,activeString) : activeString;
                strResult = string.Format("{0:F1}", f) + " " + lastSring;
            }
            else
            {
                // A value that is exactly zero after any scaling prints as "0", with no letter and
                // no decimal.
                strResult = string.Format("{0:F0}", f);
            }
            return strResult;
        }

        #region 3轴棒グラフ
        /// <summary>
        /// Size of a three-axis bar area for a layout. isY selects the Y-bar width, and for the Y
        /// bar the title height is taken off the height. For example, SimpleVec gives (150, 20) for
        /// Y and (212, 60) otherwise.
        /// </summary>
        public static Vector2 GetThreeAxisBarSize(GraphGridType _itemType,bool isY)
        {
            Vector2 size = Vector2.zero;
            // Read first, because each Y height below is the layout's full height minus this
            // value.
            float titleHeight = GetThreeAxisBarTitleHeight(_itemType);
            if (_itemType == GraphGridType.SimpleVec)
            {
                return new Vector2(isY ? 150 : 212, isY ? 60 - titleHeight : 60);
            }
            else if(_itemType == GraphGridType.SimpleHorizontal)
            {
                return new Vector2(isY ? 80 : 100, isY ? 30 - titleHeight : 30);
            }
            else if (_itemType == GraphGridType.SimpleBig)
            {
                return new Vector2(isY ? 273 : 323, isY ? 86 - titleHeight : 86);
            }
            else if (_itemType == GraphGridType.SimpleFull)
            {
                return new Vector2(isY ? 540 : 970, isY ? 110 - titleHeight : 110);
            }
            else if (_itemType == GraphGridType.CompareVec)
            {
                return new Vector2(isY ? 190 : 323, isY ? 70 - titleHeight : 70);
            }
            else if (_itemType == GraphGridType.CompareVecBig)
            {
                return new Vector2(isY ? 227 : 970, isY ? 86 - titleHeight : 86);
            }

            // An unknown layout returns Vector2.zero.
            return size;
        }

        /// <summary>
        /// Title strip height for the three-axis bars. Every layout gives 40 except
        /// SimpleHorizontal, which gives 20; an unknown type also gives 40.
        /// </summary>
        public static float GetThreeAxisBarTitleHeight(GraphGridType _itemType)
        {
            if (_itemType == GraphGridType.SimpleVec)
            {
                return 40;
            }
            else if (_itemType == GraphGridType.SimpleHorizontal)
            {
                return 20;
            }
            else if (_itemType == GraphGridType.SimpleBig)
            {
                return 40;
            }
            else if (_itemType == GraphGridType.SimpleFull)
            {
                return 40;
            }
            else if (_itemType == GraphGridType.CompareVec)
            {
                return 40;
            }
            else if (_itemType == GraphGridType.CompareVecBig)
            {
                return 40;
            }
            return 40;
        }

        /// <summary>
        /// Font size for the bar text. An unknown layout gets 0.
        /// </summary>
        public static int GetThreeAxisBarTextSize(GraphGridType _itemType)
        {
            int size = 0;
            if (_itemType == GraphGridType.SimpleVec)
            {
                size = 14;
            }
            else if (_itemType == GraphGridType.SimpleHorizontal)
            {
                size = 6;
            }
            else if (_itemType == GraphGridType.SimpleBig)
            {
                size = 18;
            }
            else if (_itemType == GraphGridType.SimpleFull)
            {
                size = 25;
            }
            else if (_itemType == GraphGridType.CompareVec)
            {
                size = 18;
            }
            else if (_itemType == GraphGridType.CompareVecBig)
            {
                size = 25;
            }
            return size;
        }

        /// <summary>
        /// Width of the bar's center image. The values match GetThreeAxisBarTextSize except for
        /// SimpleHorizontal, which gives 10 here instead of 6. An unknown layout gets 0.
        /// </summary>
        public static int GetThreeAxisBarCenterImageWidth(GraphGridType _itemType)
        {
            int size = 0;
            if (_itemType == GraphGridType.SimpleVec)
            {
                size = 14;
            }
            else if (_itemType == GraphGridType.SimpleHorizontal)
            {
                size = 10;
            }
            else if (_itemType == GraphGridType.SimpleBig)
            {
                size = 18;
            }
            else if (_itemType == GraphGridType.SimpleFull)
            {
                size = 25;
            }
            else if (_itemType == GraphGridType.CompareVec)
            {
                size = 18;
            }
            else if (_itemType == GraphGridType.CompareVecBig)
            {
                size = 25;
            }
            return size;
        }

        /// <summary>
        /// Horizontal offset for the Y bar. All values are negative, so the bar is moved left; an
        /// unknown layout gets 0.
        /// </summary>
        public static int GetYThreeAxisBarXposition(GraphGridType _itemType)
        {
            int size = 0;
            if (_itemType == GraphGridType.SimpleVec)
            {
                size = -35;
            }
            else if (_itemType == GraphGridType.SimpleHorizontal)
            {
                size = -21;
            }
            else if (_itemType == GraphGridType.SimpleBig)
            {
                size = -48;
            }
            else if (_itemType == GraphGridType.SimpleFull)
            {
                size = -60;
            }
            else if (_itemType == GraphGridType.CompareVec)
            {
                size = -48;
            }
            else if (_itemType == GraphGridType.CompareVecBig)
            {
                size = -60;
            }
            return size;
        }
        #endregion

        #region 模型相关权限控制

        /// <summary>
        /// 是否显示曲线权限
        /// </summary>
        public static bool isGraphAuthorityShow(MT_Data_Graph _graphData)
        {
            // With the All grade every graph is shown, even when _graphData is null.
            if (ClientConfig.graphShowGraph == GraphShowGrade.All)
            {
                return true;
            }
            else if(ClientConfig.graphShowGraph == GraphShowGrade.Lite)
            {
                // With the Lite grade only graphs whose Type is 1 are shown. Any other grade
                // returns false.
                if (_graphData != null && _graphData.Type == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 过滤曲线数据
        /// </summary>
        public static bool filtGraphDataToSwingClubData(MT_Data_Graph _graphData,SwingClubData _swingData)
        {
            // Returns true only when every curve of the graph is allowed for the swing's model
            // type. Null graph or swing data gives false.
            if(_graphData != null && _swingData != null)
            {
                int num = 0;
                for(int i = 0;i<_graphData.GraphCurve.Count;i++)
                {
                    // Each entry of GraphCurve is an id that is looked up in the curve table to
                    // get its HitDataCounterType.
                    MT_Data_GraphCurve curve = TableManager.Instance.TableGraphCurve.GetElement(_graphData.GraphCurve[i]);
                    if (filtGraphDataToSwingClubData(_swingData.modelType, (HitDataCounterType)curve.HitDataCounterType))
                    {
                        num++;
                    }
                }
                // All curves must pass, because one failure makes num smaller than the count. A
                // graph with no curves gives 0 == 0 and returns true.
                if(_graphData.GraphCurve.Count == num)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Says whether a counter type is allowed for a model type. None, and any model type not
        /// handled below, allows nothing.
        /// </summary>
        public static bool filtGraphDataToSwingClubData(EnumModelType _modelType,HitDataCounterType _type)
        {
            if (_modelType == EnumModelType.None)
            {
                return false;
            }
            if (_modelType == EnumModelType.UpperBody)
            {
                // UpperBody allows the listed COM, knee, thigh-line, hip and Spine3 counter types.
                if (_type == HitDataCounterType.COMLift
                   || _type == HitDataCounterType.COMSway
                   || _type == HitDataCounterType.COMLift
                   || _type == HitDataCounterType.COMThrust
                   || _type == HitDataCounterType.LeadKnee
                   || _type == HitDataCounterType.ThighLineAngle
                   || _type == HitDataCounterType.TrailKnee
                   || _type == HitDataCounterType.HipLift
                   || _type == HitDataCounterType.HipSway
                   || _type == HitDataCounterType.HipThrust
                   || _type == HitDataCounterType.Spine3Sway
                   || _type == HitDataCounterType.Spine3Thrust
                   || _type == HitDataCounterType.Spine3Lift
                   )
                {
                    return true;
                }
            }

            if (_modelType == EnumModelType.KinematicSequence)
            {
                // KinematicSequence allows the same set as UpperBody plus the three shoulder types
                // (angle speed, line angle and tilt angle).
                if (_type == HitDataCounterType.COMLift
                   || _type == HitDataCounterType.COMSway
                   || _type == HitDataCounterType.COMLift
                   || _type == HitDataCounterType.COMThrust
                   || _type == HitDataCounterType.LeadKnee
                   || _type == HitDataCounterType.ThighLineAngle
                   || _type == HitDataCounterType.TrailKnee
                   || _type == HitDataCounterType.ShoulderAngleSpeed
                   || _type == HitDataCounterType.ShoulderLineAngle
                   || _type == HitDataCounterType.ShoulderTiltAngle
                   || _type == HitDataCounterType.HipLift
                   || _type == HitDataCounterType.HipSway
                   || _type == HitDataCounterType.HipThrust
                   || _type == HitDataCounterType.Spine3Sway
                   || _type == HitDataCounterType.Spine3Thrust
                   || _type == HitDataCounterType.Spine3Lift
                   )
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
