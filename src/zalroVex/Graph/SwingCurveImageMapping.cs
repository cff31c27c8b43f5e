/*
 * Holds the curve textures of one swing, named by id, in a two-level dictionary from table type to
 * grid type. The factory's AddCurveDic fills it and its GetCurveTexture reads it; a lookup returns
 * null for any pair not added yet.
 */
using System.Collections.Generic;
using UnityEngine;
using zalroVex.UI.Pad;

namespace zalroVex.Graph
{
    /// <summary>
    /// 曲线截图关系
    /// </summary>
    public class SwingCurveImageMapping
    {
        public string id = string.Empty;

        public Dictionary<TableType, Dictionary<GraphGridType, Texture2D>> tableCurveDic = new Dictionary<TableType, Dictionary<GraphGridType, Texture2D>>();

        public SwingCurveImageMapping()
        {
        }

        /// <summary>
        /// The first write wins: a pair that is already present keeps its texture, even a null one,
        /// and later textures for it are ignored.
        /// </summary>
        public void AddTableCurveTexture(TableType tableType,GraphGridType gridType, Texture2D _texture)
        {
            if ( !isExistTableCurve(tableType,gridType))
            {
                if (!tableCurveDic.ContainsKey(tableType))
                {
                    Dictionary<GraphGridType, Texture2D> _value = new Dictionary<GraphGridType, Texture2D>();

                    tableCurveDic.Add(tableType, _value);
                }

                if (!tableCurveDic[tableType].ContainsKey(gridType))
                {
                    tableCurveDic[tableType].Add(gridType, _texture);
                }
            }

        }

        bool isExistTableCurve(TableType tableType, GraphGridType gridType)
        {

            if (!tableCurveDic.ContainsKey(tableType))
            {
                return false;
            }

            if (!tableCurveDic[tableType].ContainsKey(gridType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null only when the pair was never added; otherwise it returns whatever was
        /// stored, null included.
        /// </summary>
        public Texture2D GetCurveTexture(TableType tableType, GraphGridType gridType)
        {

            if (isExistTableCurve(tableType, gridType))
            {
                return tableCurveDic[tableType][gridType];
            }

            return null;
        }
    }
}
