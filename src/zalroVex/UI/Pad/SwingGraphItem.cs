/*
 * Base component for a swing graph cell. It holds the graph table row, the swing data, the grid
 * and graph types, and per-handle curve arrays, and declares virtual lifecycle hooks whose bodies
 * here are empty, so calling them on this class alone does nothing. Nothing here writes to the
 * arrays, dictionaries or flags beyond their initial values; derived classes reach them through
 * the protected fields.
 */
using System.Collections.Generic;
using Client.Utils;
using DG.Tweening;
using zalroVex.Data;
using zalroVex.UI;
using zalroVex.UI.Pad;
using UnityEngine;
using UnityEngine.UI;



using Vectrosity;

using zalroVex.Graph;


namespace zalroVex.UI.Pad
{
    public class SwingGraphItem : BaseGraphItem
    {
        [SerializeField]
        protected BaseGraph           baseGraph;
        [SerializeField]
        public RawImage texture;
        protected SwingClubData _swingClubData;

        public SwingClubData swingClubData
        {
            get { return _swingClubData;}
            set { _swingClubData = value; }
        }
        
        protected MT_Data_Graph _graphData;

        public MT_Data_Graph graphData
        {
            get { return _graphData;}
            set { _graphData = value; }
        }

        protected bool isInit;
        protected bool isInitWidget;
        protected bool isUpdate;

        protected GraphGridType _itemType;

        public GraphGridType itemType
        {
            get { return _itemType;}
            set { _itemType = value; }
        }

        protected GraphType _graphType;

        public GraphType graphType
        {
            get { return _graphType;}
            set { _graphType = value; }
        }

        protected float[] xValue;
        protected float[] xRangeValue;
        /// <summary>
        /// The three HandleType-keyed dictionaries are created empty at construction, so they are
        /// non-null unless replaced. xValue, xRangeValue and curveRange start as null.
        /// </summary>
        protected Dictionary<HandleType, float[]> yValuesDic = new Dictionary<HandleType, float[]>();
        protected Dictionary<HandleType, int> graphCurveDic  = new Dictionary<HandleType, int>();
        protected Dictionary<HandleType, float[]> yRangeValuesDic = new Dictionary<HandleType, float[]>();

        protected int[] curveRange;

        /// <summary>
        /// These read-only properties return the field references themselves, so a caller that
        /// edits the returned array or dictionary changes this item's data.
        /// </summary>
        public float[] XValue
        {
            get { return xValue; }
        }
        public float[] XRangeValue
        {
            get { return xRangeValue; }
        }
        public Dictionary<HandleType, float[]> YValuesDic
        {
            get { return yValuesDic; }
        }
        public Dictionary<HandleType, float[]> YRangeValuesDic
        {
            get { return yRangeValuesDic; }
        }
        public Dictionary<HandleType,int> GraphCurveDic
        {
            get { return graphCurveDic; }
        }
        /// <summary>
        /// These public fields start at 0 and are mirrored by MinYValue and MaxYValue. They can be
        /// written directly, while the properties only read.
        /// </summary>
        public float minyValue;
        public float maxyValue;
        public float MinYValue
        {
            get { return minyValue; }
        }
        public float MaxYValue
        {
            get { return maxyValue; }
        }


        public virtual void init(MT_Data_Graph tableData,GraphGridType isVerticl,GraphType type)
        {

        }


        public virtual void initGraphWidget()
        {
          
        }


        
        public virtual void UpdateGraph(SwingClubData data)
        {
            
        }


        public virtual void UpdateProgress(int index)
        {
           
        }

        /// <summary>
        /// 清空动态数据
        /// </summary>
        public virtual void Clear()
        {
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public virtual void Destroy()
        {
            
        }


        public virtual void RefreashCamreaSettings()
        {           
        }
    }
}
