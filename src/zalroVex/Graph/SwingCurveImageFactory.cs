/*
 * Produces and caches chart images for swing curves and for the six bare coordinate grids by
 * queuing screenshot jobs and announcing each result through a message broadcast. Request methods
 * such as GetCurveTexture, GetRangeCurveTexture and LoadAllCoordinateTexture wrap their inputs in
 * a GraphShotArgObject and enqueue a GraphShotObject under an integer key. update, which
 * UpdateComponentManager calls once Start has registered this component, moves waiting jobs into
 * the active set, ticks them and retires the finished ones. Results come back through
 * CoordinateGraphOver or CurveGraphOver, which store the texture in coordinateDic or mappingDic
 * and broadcast it; for newly created curves they also queue a save. LoadAllCoordinateTexture uses
 * baseGraph directly, so CreateGraph (run from Start) must come first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using Client.Utils;
using System.IO;
using zalroVex.UI.Pad;
using zalroVex.Data;
using Client.TableConversion;
namespace zalroVex.Graph
{
    public class SwingCurveImageFactory : BaseGraph ,UpdateComponent
    {       
        /// <summary>
        /// Message name that currentComplete broadcasts on; create, load and range results are
        /// announced with an ImageGraphBroadcastObject, while save completions produce no
        /// broadcast.
        /// </summary>
        public const string M_UI_EVT_CURRENT_SWING_CURVE_GRAPHTEXTURE_CHANGED = "m_ui_evt_swingcurve_graphtexture_changed";
        /// <summary>
        /// 当前屏幕快照情况
        /// </summary>
        private SwingCurveImageGraph baseGraph;
        
        /// <summary>
        /// Next key that has never been issued; it starts at 0 and only grows, because GetFreeKey
        /// hands out recycled keys first.
        /// </summary>
        private int _validKey;
        /// <summary>
        /// Checked against the active-job count in update, so with the default of 1 only one job is
        /// ticked at any time.
        /// </summary>
        public int screenShotCount = 1;//同时截屏最大值 
        /// <summary>
        /// Jobs being ticked, by key; a finished job stays here until the deletion pass of the
        /// following update.
        /// </summary>
        private Dictionary<int, GraphShotObject> _upingList = new Dictionary<int, GraphShotObject>();
        /// <summary>
        /// Jobs waiting for a slot, in first-in first-out order; update promotes at most one per
        /// call.
        /// </summary>
        private List<GraphShotObject> _addUpList = new List<GraphShotObject>();
        /// <summary>
        /// Removal is deferred through this list, so clearAllSyncObject can call RemoveSyncObject
        /// while it enumerates _upingList.
        /// </summary>
        private List<int> _delupList = new List<int>();
        /// <summary>
        /// Keys freed by the deletion pass, reused oldest first by GetFreeKey.
        /// </summary>
        private List<int> _freeTimeKey = new List<int>();
        //SKG2D界面截图坐标
        public Dictionary<GraphGridType, Texture2D> coordinateDic = new Dictionary<GraphGridType, Texture2D>();
        //截图曲线
        public Dictionary<string, SwingCurveImageMapping> mappingDic = new Dictionary<string, SwingCurveImageMapping>();
        public static int synTotal = 1;//最多同时处理数据

        /// <summary>
        /// Shared exit point of both completion callbacks; each announced image carries its state,
        /// swing id, table, grid and texture.
        /// </summary>
        public void currentComplete(ImageGraphBroadcastObject obj)
        {
            Client.Utils.Messenger<ImageGraphBroadcastObject>.Broadcast(M_UI_EVT_CURRENT_SWING_CURVE_GRAPHTEXTURE_CHANGED, obj, Client.Utils.MessengerMode.DONT_REQUIRE_LISTENER);
 
        }


        /// <summary>
        /// Returns the single graph built by CreateGraph; it is null until Start has run.
        /// </summary>
        public SwingCurveImageGraph curveImageGraph
        {
            get 
            {
                return baseGraph;
            }
            
        }

        #region 文件操作
        /// <summary>
        /// Cache file name for one curve image: the grid and graph enum values, then the swing id
        /// and table id, so swing id "s1" with tableId 3 gives a name ending in "_s1_3.png";
        /// isExitsLocalCurveTexture probes this name.
        /// </summary>
        static public string GetGraphPictureName(GraphGridType gridType, GraphType graphType, string swingid, int tableId)
        {
            return string.Format("{0}_{1}_{2}_{3}.png", gridType, graphType, swingid, tableId);
        }

        /// <summary>
        /// Cache file name for a bare grid, keyed only by grid and graph type, so every swing
        /// shares it.
        /// </summary>
        static public string GetCoordinatePictureName(GraphGridType gridType, GraphType graphType)
        {
            return string.Format("{0}_{1}.png", gridType, graphType);
        }
        #endregion

        private void Start()
        {
            // Without this registration update is never called and queued jobs never start.
            Singleton<UpdateComponentManager>.Instance.addUpdateComponent(this, UPDATE_SPACE.NONE);
            
            CreateGraph(GraphType.Curve);
        }


        #region UpdateComponent
        public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
        {
            // Promotes one waiting job only while fewer than screenShotCount are active; with the
            // default of 1, a second job waits until the first has left _upingList.
            if (_upingList.Count < screenShotCount && _addUpList.Count > 0)
            {
               
                GraphShotObject obj = _addUpList[0];

                _upingList.Add(obj.key, obj);
                _addUpList.Remove(obj);

            }
            //处理删除

            for (int i = 0; i < _delupList.Count; i ++)
            {
                // A key already removed, or listed twice, fails this check, so a key is never
                // returned to the pool twice.
                if (_upingList.ContainsKey(_delupList[i]))
                {
                    _upingList.Remove(_delupList[i]);
                    _freeTimeKey.Add(_delupList[i]);
                }              
               
            }
            _delupList.Clear();

            //处理已经完成的情况
            List<int> _removelist = new List<int>();

            foreach (KeyValuePair<int, GraphShotObject> kvp in _upingList)
            {
                int _key = kvp.Key;
                GraphShotObject _value = kvp.Value;

                // Keys of finished jobs are collected first because the dictionary cannot be
                // changed inside the foreach.
                if (_value.update() == true)
                {
                    _removelist.Add(_key);
                }

            }
            for (int i = 0; i < _removelist.Count; i++)
            {
                // This only schedules removal, so a finished job still fills its slot until the
                // next call's deletion pass.
                RemoveSyncObject(_removelist[i]);
            }
        }
        #endregion


        #region  生成KEY相关操作
        /// <summary>
        /// Hands out the oldest recycled key, or else a new one from _validKey. After keys 0, 1 and
        /// 2 were issued and 1 was freed, the next two calls return 1 and then 3.
        /// </summary>
        private int GetFreeKey()
        {
            int _key = -1;

            if (_freeTimeKey.Count > 0)
            {
                _key = _freeTimeKey[0];
                _freeTimeKey.RemoveAt(0);
            }
        

            if (_key == -1)
            {
                _key = _validKey++;
            }
            

            return _key;
        }
        /// <summary>
        /// Queues a job built from typed arguments and returns its key at once; the job starts only
        /// when update promotes it.
        /// </summary>
        public int AddSyncObject(GraphShotArgObject configData, GraphShotType operationType, GraphShotObject.OnCallOver method, GraphShotReturnObject args)
        {           
            int _freeKey = GetFreeKey();

            _addUpList.Add(new GraphShotObject(_freeKey, GraphShotState.None, operationType, configData, method, args));

            return _freeKey;
        }

        /// <summary>
        /// Untyped variant of the same queuing, taking keys from the same pool.
        /// </summary>
        public int AddSyncObject(object data, GraphShotType dataType,GraphShotObject.OnCallOver method,object args)
        {
            int _freeKey = GetFreeKey();

            _addUpList.Add(new GraphShotObject(_freeKey, GraphShotState.None, dataType, data, method, args));

            return _freeKey;
        }

        /// <summary>
        /// Only active jobs can be removed; a key still waiting in _addUpList is left alone and
        /// will still be promoted and run.
        /// </summary>
        public void RemoveSyncObject(int Key)
        {
            if (_upingList.ContainsKey(Key))
            {
                _delupList.Add(Key);
            }
           
        }

        /// <summary>
        /// Searches the active set first, then the waiting list; an unknown key gives null, and a
        /// recycled key finds whichever job holds it now.
        /// </summary>
        public GraphShotObject getSyncObject(int Key)
        {
            if (_upingList.ContainsKey(Key))
            {
                return _upingList[Key];
            }
            for (int i = 0; i < _addUpList.Count; i++)
            {
                if (_addUpList[i].key == Key)
                {
                    return _addUpList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 清空所有
        /// </summary>
        public void clearAllSyncObject()
        {
            // Only active jobs are scheduled, and they leave at the next update; waiting jobs stay
            // queued.
            foreach (KeyValuePair<int, GraphShotObject> kvp in _upingList)
            {
                RemoveSyncObject(kvp.Key);
            }
        }
        #endregion


        #region 创建和返回所有线条
        //单条曲线的创建
        public BaseGraph CreateGraph(GraphType _type)
        {
            // The graph is built once; later calls return the existing one whatever _type is.
            if (baseGraph == null)
            {
                // Only GraphType.Curve builds a graph; any other type on the first call leaves
                // baseGraph null.
                if (_type == GraphType.Curve)
                {
                    GameObject parent = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_CURVEGIMAGERAPH3D);
                    baseGraph = Client.Utils.Common.GetComponet<SwingCurveImageGraph>(parent);
                }


                if (baseGraph != null)
                {
                    baseGraph.Number = 0;
                    baseGraph.SetState(GraphState.Show);

                    Client.Utils.Common.AddChild(transform, baseGraph.transform);

                    this.transform.position = new Vector3(baseGraph.Number * 50, 10000, 0);

                    // This later assignment is the one that remains: with Number set to 0 the
                    // factory sits at (0, 12000, 0).
                    this.transform.position = new Vector3(baseGraph.Number, 12000, 0);
                }


               

            }

            return baseGraph;

        }

        #endregion

        #region 坐标系截图操做
        //增加坐标系截图
        public void AddCoordinateDic(GraphGridType _gridType, Texture2D _texture)
        {
            // Adds or overwrites, so a repeated grid type keeps the latest texture, even a null
            // one.
            if (!coordinateDic.ContainsKey(_gridType))
            {
                coordinateDic.Add(_gridType, _texture);
            }
            else
            {
                coordinateDic[_gridType] = _texture;
            }
        }

        //判断是否全部加载坐标系截图成功
        public bool isLoadAllCoordinateOver()
        {
            // Counts entries, not non-null textures; six matches the grid types 1 to 6 that
            // LoadAllCoordinateTexture requests.
            if (coordinateDic.Count == 6)
            {
                return true;
            }

            return false;
        }
        //判断是否已经有坐标系截图纹理
        bool isExitsCoordinateTexture(GraphGridType type)
        {
            // A key that holds null counts as missing.
            if (coordinateDic.ContainsKey(type) && coordinateDic[type] != null)
            {
                return true;
            }
            return false;
        }

		public Texture2D GetCoordinateTexture(GraphGridType _gridType)
		{
			if(isExitsCoordinateTexture(_gridType))
			{
				return coordinateDic[_gridType];
			}
			
			return null;
		}
        #endregion

        #region 单根曲线截图
        /// <summary>
        /// Starts one request per grid type 1 to 6 and discards the returned textures; the results
        /// arrive through broadcasts.
        /// </summary>
        public void GetAllCurveTexture(GraphType graphType, MT_Data_Graph graphData, SwingClubData swingData)
        {
            for (int i = 1; i <= 6; i++)
            {
                GetCurveTexture((GraphGridType)i, graphType, graphData, swingData);
            }
        }
       
        //获取当时曲线截图
        public Texture2D GetCurveTexture(GraphGridType gridType, GraphType graphType, MT_Data_Graph graphData, SwingClubData swingData)
        {
            // Images are cached by swing id, then by table type and grid type; graphType is not
            // part of the in-memory key.
            string swingid = swingData.syncVersion.id;

            // No images yet for this swing: a cached file is loaded, otherwise the curve is
            // rendered; either way the caller gets null now and the texture later through the
            // broadcast.
            if (!mappingDic.ContainsKey(swingid))
            {
                // The cache file name uses graphData.Index, while the in-memory lookup below uses
                // graphData.Type.
                if (isExitsLocalCurveTexture(gridType, graphType, swingid, graphData.Index))
                {
                    LoadCurveTexture(gridType, graphType, graphData, swingData, CurveGraphOver);
                }
                else
                {
                    CreateCurveTexture(gridType, graphType, graphData, swingData, CurveGraphOver);
                }

            }
            else
            {
                SwingCurveImageMapping mapping = mappingDic[swingid];

                Texture2D _texture = mapping.GetCurveTexture((TableType)(graphData.Type), gridType);

                // A miss for this table and grid queues the same load-or-create job; a hit returns
                // the stored texture without queuing anything.
                if (_texture == null)
                {
                    if (isExitsLocalCurveTexture(gridType, graphType, swingid, graphData.Index))
                    {
                        LoadCurveTexture(gridType, graphType, graphData, swingData, CurveGraphOver);
                    }
                    else
                    {
                        CreateCurveTexture(gridType, graphType, graphData, swingData, CurveGraphOver);
                    }
                }

                return _texture;

            }

            return null;
        }

        //获取平均截图
        public Texture2D GetRangeCurveTexture(GraphGridType gridType, GraphType graphType, GraphCalcData graphCalcData)
        {
            
            // Range images are never looked up or stored in mappingDic, so every call renders
            // again and the return value is always null.
            CreateRangeCurveTexture(gridType, graphType, graphCalcData, CurveGraphOver);

            return null;
        }

        bool isExitsLocalCurveTexture(GraphGridType gridType, GraphType graphType,string swingid,int tableid)
        {
            // Combines the cache folder with the name from GetGraphPictureName.
            string filePath = CommonVariable.GraphCachePath + "/" + GetGraphPictureName(gridType, graphType,swingid,tableid);

            bool _value = false;

            if (File.Exists(filePath))
            {
                _value = true;
            }

            return _value;
        }

        public void AddCurveDic(GraphGridType gridType, GraphType graphType, string swingid, TableType tableType, Texture2D _texture)
        {
            // Creates the per-swing mapping on first use; for an existing swing, a texture already
            // stored for the same table and grid is kept, because AddTableCurveTexture ignores
            // duplicates.
            if (!mappingDic.ContainsKey(swingid))
            {
                SwingCurveImageMapping mapping = new SwingCurveImageMapping();
                mapping.id = swingid;
               
                mapping.AddTableCurveTexture(tableType, gridType, _texture);

                mappingDic.Add(swingid, mapping);
            }
            else
            {
                SwingCurveImageMapping mapping = mappingDic[swingid];

                mapping.AddTableCurveTexture(tableType, gridType, _texture);
            }
        }

        ///Create || Load || Save 
        ///Create:首先 查看是否有本地有截屏 有则加载
        ///否则 创建截屏对象 并保存
        #endregion

        #region  截屏操作方法 纯坐标系
        /// <summary>
        /// 加载纯坐标系截图
        /// </summary>
        public void LoadAllCoordinateTexture()
        {
            // Used directly here, so CreateGraph must already have built it.
            baseGraph.Clear();
            baseGraph.gameObject.name = "SwingCurveImageFactory";
            // Sets graphData, which CreateCoordinateTexture passes to every create job; table
            // element 1 serves all six grids.
            graphData = TableManager.Instance.TableGraph.GetElement(1);//横坐标以m为单位
            for (int i = 1; i <= 6; i++)
            {
                GraphGridType gridType = (GraphGridType)i;
                // Grids already in memory are skipped, so a repeated call only fills the gaps.
                if (!coordinateDic.ContainsKey(gridType))
                {
                    // A cached file is loaded; otherwise the grid is rendered. CoordinateGraphOver
                    // queues no save for a rendered grid, as it does for curves;
                    // SaveAllCoordinateTexture writes all grids at once.
                    if (!isExitsLocalCoordinateTexture(gridType, GraphType.Curve))
                    {
                        CreateCoordinateTexture(gridType, GraphType.Curve, CoordinateGraphOver);
                    }
                    else
                    {
                        LoadCoordinateTexture(gridType, GraphType.Curve, CoordinateGraphOver);
                    }
                }
               
           }
         }
        #endregion

        #region 界面纯坐标系图片操作
        /// <summary>
        /// 此项操作为创建纯坐标系截图--单个
        /// 当LoadCoordinateTexture 失败(本地文件不存在)时,需重新创建图片
        /// </summary>
        /// <param name="gridType"></param>
        /// <param name="graphType"></param>
        public void CreateCoordinateTexture(GraphGridType gridType, GraphType graphType, GraphShotObject.OnCallOver method)
        {
            // Uses the graphData set by LoadAllCoordinateTexture and passes a null return object,
            // where the load path passes a new one.
            GraphShotArgObject configData = new GraphShotArgObject(gridType, graphType, graphData, null, baseGraph);

            AddSyncObject(configData, GraphShotType.CreateCoordinate, method, (GraphShotReturnObject)null);
        }

        /// <summary>
        /// 此操作为加载纯坐标系截图--单个
        /// </summary>
        /// <param name="gridType"></param>
        /// <param name="graphType"></param>
        public void LoadCoordinateTexture(GraphGridType gridType, GraphType graphType, GraphShotObject.OnCallOver method)
        {
            // Loading needs no table data, so graphData is null.
            GraphShotArgObject configData = new GraphShotArgObject(gridType, graphType, null, null, baseGraph);
            GraphShotReturnObject args = new GraphShotReturnObject();
            AddSyncObject(configData, GraphShotType.LoadCoordinate, method, args);
        }

        //判断是否含有本地坐标系截图文件
        bool isExitsLocalCoordinateTexture(GraphGridType gridType, GraphType graphType)
        {
           
            string filePath = CommonVariable.GraphCachePath + "/" + GetCoordinatePictureName(gridType, graphType);

            if (File.Exists(filePath))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 保存纯坐标系截屏 --批量
        /// </summary>
        public void SaveAllCoordinateTexture()
        {
            // Queues one save job per stored grid, even for a null texture, and passes no graph;
            // the callback ignores save completions.
            foreach (KeyValuePair<GraphGridType, Texture2D> kvp in coordinateDic)
            {
                GraphShotArgObject configData = new GraphShotArgObject(kvp.Key, GraphType.Curve, null, null, null);
                configData.texture = kvp.Value;

                GraphShotReturnObject args = new GraphShotReturnObject();
                AddSyncObject(configData, GraphShotType.SaveCoordinate, CoordinateGraphOver, args);
            }
        }

        /// <summary>
        /// 截图坐标系创建完成回调
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        IEnumerator CoordinateGraphOver(object arg)
        {
            // Like any C# iterator method, the body runs only when the caller enumerates the
            // result; a null argument does nothing.
            if (arg != null)
            {
                GraphShotReturnObject reObject = arg as GraphShotReturnObject;

                // Both create and load results are broadcast and then stored; an empty swing id
                // and TableType.None mark the image as a bare grid, not a curve.
                if (reObject.shotType == GraphShotType.CreateCoordinate)
                {
                    ImageGraphBroadcastObject obj = new ImageGraphBroadcastObject();
                    obj.state = reObject.shotType;
                    obj.swingid = string.Empty;
                    obj.tableType = TableType.None;
                    obj.gridType = reObject.gridType;
                    obj.graphType = GraphType.Curve;
                    obj.texture = reObject.texture;

                    currentComplete(obj);

                    AddCoordinateDic(reObject.gridType, reObject.texture);

                }
                else if (reObject.shotType == GraphShotType.SaveCoordinate)
                {
                    yield break ;
                }
                else if (reObject.shotType == GraphShotType.LoadCoordinate)
                {
                    ImageGraphBroadcastObject obj = new ImageGraphBroadcastObject();
                    obj.state = reObject.shotType;
                    obj.swingid = string.Empty;
                    obj.tableType = TableType.None;
                    obj.gridType = reObject.gridType;
                    obj.graphType = GraphType.Curve;
                    obj.texture = reObject.texture;

                    currentComplete(obj);

                    AddCoordinateDic(reObject.gridType, reObject.texture);
                }
                
            }

            yield break ;
        }

        #endregion

        #region 曲线截图操作
        /// <summary>
        /// The rendered curve goes to CurveGraphOver, which stores it, broadcasts it and queues a
        /// SaveCurve job.
        /// </summary>
        void CreateCurveTexture(GraphGridType gridType, GraphType graphType, MT_Data_Graph graphData, SwingClubData swingData, GraphShotObject.OnCallOver method)
        {
            GraphShotArgObject configData = new GraphShotArgObject(gridType, graphType, graphData, swingData, baseGraph);

            GraphShotReturnObject args = new GraphShotReturnObject();

            AddSyncObject(configData, GraphShotType.CreateCurve, method, args);
        }

        /// <summary>
        /// The range job carries graphCalcData and no swing data, so CurveGraphOver falls back to
        /// graphCalcData.SwingId for the id.
        /// </summary>
        void CreateRangeCurveTexture(GraphGridType gridType, GraphType graphType, GraphCalcData graphCalcData, GraphShotObject.OnCallOver method)
        {
            GraphShotArgObject configData = new GraphShotArgObject(gridType, graphType, graphCalcData.graphData, null, baseGraph);

            configData.graphCalcData = graphCalcData;

            GraphShotReturnObject args = new GraphShotReturnObject();

            AddSyncObject(configData, GraphShotType.CurveRange, method, args);
        }

        void LoadCurveTexture(GraphGridType gridType, GraphType graphType, MT_Data_Graph graphData, SwingClubData swingData, GraphShotObject.OnCallOver method)
        {
            GraphShotArgObject configData = new GraphShotArgObject(gridType, graphType, graphData, swingData, baseGraph);

            GraphShotReturnObject args = new GraphShotReturnObject();

            AddSyncObject(configData, GraphShotType.LoadCurve, method, args);
        }

        /// <summary>
        /// Carries the rendered texture with the same grid, graph, table and swing data the create
        /// job had.
        /// </summary>
        void SaveCurveTexture(GraphGridType gridType, GraphType graphType, MT_Data_Graph graphData, SwingClubData swingData,Texture2D _texture, GraphShotObject.OnCallOver method)
        {
            GraphShotArgObject configData = new GraphShotArgObject(gridType, graphType, graphData, swingData, baseGraph);
            configData.texture = _texture;

            GraphShotReturnObject args = new GraphShotReturnObject();

            AddSyncObject(configData, GraphShotType.SaveCurve, method, args);
        }

        /// <summary>
        /// 截图曲线创建完成回调
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        IEnumerator CurveGraphOver(object arg)
        {
            if (arg != null)
            {
                GraphShotReturnObject reObject = arg as GraphShotReturnObject;

                // Each broadcast's table type comes from graphData.Type and its swing id from the
                // swing's sync version.
                if (reObject.shotType == GraphShotType.CreateCurve)
                {
                    ImageGraphBroadcastObject obj = new ImageGraphBroadcastObject();
                    obj.state = reObject.shotType;
                    obj.swingid = reObject.swingData.syncVersion.id;
                    obj.tableType = (TableType)reObject.graphData.Type;
                    obj.gridType = reObject.gridType;
                    obj.graphType = GraphType.Curve;
                    obj.texture = reObject.texture;

                    AddCurveDic(reObject.gridType, reObject.graphType, reObject.swingData.syncVersion.id, obj.tableType, reObject.texture);

                    currentComplete(obj);

                    // Only freshly created curves are saved; loaded curves already come from the
                    // cache file.
                    SaveCurveTexture(reObject.gridType, reObject.graphType, reObject.graphData, reObject.swingData, reObject.texture, CurveGraphOver);

                }
                else if (reObject.shotType == GraphShotType.LoadCurve)
                {
                    ImageGraphBroadcastObject obj = new ImageGraphBroadcastObject();
                    obj.state = reObject.shotType;
                    obj.swingid = reObject.swingData.syncVersion.id;
                    obj.tableType = (TableType)reObject.graphData.Type;
                    obj.gridType = reObject.gridType;
                    obj.graphType = GraphType.Curve;
                    obj.texture = reObject.texture;

                    // Loaded curves are stored and announced like created ones, but no save is
                    // queued.
                    AddCurveDic(reObject.gridType, reObject.graphType, reObject.swingData.syncVersion.id, obj.tableType, reObject.texture);

                    currentComplete(obj);


                }
                else if (reObject.shotType == GraphShotType.SaveCurve)
                {
                    yield break;
                }
                else if (reObject.shotType == GraphShotType.CurveRange)
                {
                    ImageGraphBroadcastObject obj = new ImageGraphBroadcastObject();
                    obj.state = reObject.shotType;


                    // Range results are broadcast only and never added to mappingDic.
                    if (reObject.swingData != null)
                    {
                        obj.swingid = reObject.swingData.syncVersion.id;
                    }
                    else
                    {
                        obj.swingid = reObject.graphCalcData.SwingId;
                    }

                    obj.tableType = (TableType)reObject.graphData.Type;
                    obj.gridType = reObject.gridType;
                    obj.graphType = GraphType.Curve;
                    obj.texture = reObject.texture;

                    currentComplete(obj);
                }
            }

            yield break ;
        }
        #endregion
    }
}
