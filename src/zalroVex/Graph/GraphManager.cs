/*
 * Creates, numbers and removes graph components under one singleton object. CreateGraph
 * instantiates the prefab for the requested type, gives it a key from GetFreeKey, parents it to
 * the manager and registers it in _graphList under that key; RemoveGraph returns the key to the
 * free list and destroys the object. CreateGraphFactory builds a single image factory that draws
 * its key from the same pool but is not registered. The two small classes at the end bundle the
 * inputs and results of a graph snapshot.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Utils;
using zalroVex.Data;
using zalroVex.UI.Pad;
using Client.TableConversion;
using DG.Tweening;
namespace zalroVex.Graph
{
    public class GraphManager : MonoSingleton<GraphManager>
    {
        /// <summary>
        /// Registered graphs keyed by Number; only CreateGraph adds and only RemoveGraph removes.
        /// </summary>
        public Dictionary<int, BaseGraph> _graphList = new Dictionary<int, BaseGraph>();

        /// <summary>
        /// Keys released by RemoveGraph, reused oldest first before the counter advances.
        /// </summary>
        List<int> _freeTimeKey = new List<int>();

        SwingCurveImageFactory _swingCurveImageFactory;

        /// <summary>
        /// Next never-issued key, starting at 0.
        /// </summary>
        int _validKey = 0;

        public int initlimit = 7;

        /// <summary>
        /// Since GetInitGraph always returns null, each call instantiates a new prefab. Types other
        /// than Curve, Histogram and ThreeAxis return null with nothing registered.
        /// </summary>
        public BaseGraph CreateGraph(GraphType _type)
        {
            BaseGraph _swingGraph = GetInitGraph(_type);
            if (_swingGraph == null)
            {
                if (_type == GraphType.Curve)
                {
                    GameObject _obj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_CURVEGRAPH3D);
                    _swingGraph = Common.GetComponet<SwingCurveGraph>(_obj);
                }
                else if (_type == GraphType.Histogram)
                {
                    GameObject _obj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_HISOGRAMGRAPH3D);
                    _swingGraph = Common.GetComponet<SwingHistogramGraph>(_obj);
                }
                else if (_type == GraphType.ThreeAxis)
                {
                    GameObject _obj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_THREEAXIS2D);
                    _swingGraph = Common.GetComponet<ThreeAxisGraph2D>(_obj);
                }

                if (_swingGraph != null)
                {
                    _swingGraph.Number = GetFreeKey();
                    _swingGraph.SetState(GraphState.Show);
                    Common.AddChild(transform, _swingGraph.transform);
                    // Places each graph at its own spot along x, 50 units per key, at height
                    // 10000.
                    _swingGraph.transform.position = new Vector3(_swingGraph.Number*50, 10000, 0);
                    _graphList.Add(_swingGraph.Number, _swingGraph);
                }
            }
            return _swingGraph;
        }


        public SwingCurveImageFactory swingCurveImageFactory
        {
            get {
                return _swingCurveImageFactory;
            }
            set {
                _swingCurveImageFactory = value;
            }
        }
        /// <summary>
        /// Builds the factory only on the first call with GraphType.Curve; later calls return the
        /// stored instance whatever the type, and a first call with any other type returns null.
        /// </summary>
        public SwingCurveImageFactory CreateGraphFactory(GraphType _type)
        {
            if (_swingCurveImageFactory == null)
            {
                if (_type == GraphType.Curve)
                {
                    GameObject _obj = new GameObject("SwingCurveImageFactory");
                    _swingCurveImageFactory = Common.AddComponent<SwingCurveImageFactory>(_obj);
                    _swingCurveImageFactory.CreateGraph(GraphType.Curve);
                }

                if (_swingCurveImageFactory != null)
                {
                    // Takes a key from the same pool as graphs but is never added to _graphList,
                    // so GetUsingGraphByKey never returns it.
                    _swingCurveImageFactory.Number = GetFreeKey();
                    _swingCurveImageFactory.SetState(GraphState.Show);
                    Common.AddChild(transform, _swingCurveImageFactory.transform);
                    _swingCurveImageFactory.transform.position = new Vector3(_swingCurveImageFactory.Number * 50, 10000, 0);
                    _swingCurveImageFactory.LoadAllCoordinateTexture();
                }
               
            }
            return _swingCurveImageFactory;
        }
        /// <summary>
        /// The key is freed only for a registered graph, while the GameObject is destroyed either
        /// way; removing the same graph twice frees its key once.
        /// </summary>
        public void RemoveGraph(BaseGraph _swingGraph)
        {
            if (_swingGraph != null)
            {
                if(_graphList.ContainsKey(_swingGraph.Number))
                {
                    _freeTimeKey.Add(_swingGraph.Number);
                    _graphList.Remove(_swingGraph.Number);
                }

                Destroy(_swingGraph.gameObject);
            }
        }

        BaseGraph GetInitGraph(GraphType _type)
        {
            return null;
        }

        /// <summary>
        ///  获得显示的图表
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public BaseGraph GetUsingGraphByKey(int key)
        {
            if(_graphList.ContainsKey(key))
            {
                // Any other state counts as not in use and gives null.
                if (_graphList[key].State == GraphState.Hide || _graphList[key].State == GraphState.Show)
                {
                    return _graphList[key];
                }
            }
            return null;
        }

        /// <summary>
        /// After keys 0, 1 and 2 are issued and graph 1 is removed, the next call returns 1 and the
        /// one after returns 3. -1 marks no free key, since issued keys start at 0.
        /// </summary>
        int GetFreeKey()
        {
            int _validkey = -1;
            if(_freeTimeKey.Count>0)
            {
                _validkey = _freeTimeKey[0];
                _freeTimeKey.RemoveAt(0);
            }
            if (_validkey == -1)
            {
                _validkey = _validKey++;
            }
            return _validkey;
        }
    }

    /// <summary>
    /// Input bundle for a graph snapshot; the constructor leaves texture and graphCalcData unset.
    /// </summary>
    public class GraphShotArgObject
    {
        public SwingCurveImageGraph baseGraph;
        public MT_Data_Graph graphData;
        public SwingClubData swingData;
        public GraphGridType gridType;
        public GraphType graphType;
        public Texture2D texture;
        public GraphCalcData graphCalcData;

        public GraphShotArgObject(GraphGridType gridType, GraphType graphType,MT_Data_Graph graphData, SwingClubData swingData, SwingCurveImageGraph baseGraph)
        {
            this.baseGraph = baseGraph;
            this.graphData = graphData;
            this.swingData = swingData;
            this.gridType = gridType;
            this.graphType = graphType;
        }
    }
    /// <summary>
    /// Carries a snapshot result back with its swing, table row and calc data, plus the shot type,
    /// state and a free-form args object.
    /// </summary>
    public class GraphShotReturnObject
    {
        public SwingClubData swingData;
        public GraphCalcData graphCalcData;
        public MT_Data_Graph graphData;
        public GraphGridType gridType;
        public GraphType graphType;
        public GraphShotType shotType;
        public Texture2D texture;
        public GraphShotState state;
        public object args;
    }
}
