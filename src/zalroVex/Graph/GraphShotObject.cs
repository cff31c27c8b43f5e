/*
 * Runs one graph image job as a Unity coroutine and reports its outcome through a callback. A
 * caller polls update: the first call on a Wait object moves it to Working and starts StartWork.
 * StartWork reads its inputs from content, dispatches on dataSourceType to a create, load or save
 * helper, and sets state to Success or Fail when that helper finishes. Each helper is started
 * through Common.StartCoroutine and hands back a texture or a status string through a
 * CoroutineParam. Create paths render with the shared SwingCurveImageGraph; load and save paths
 * read or write PNG files under CommonVariable.GraphCachePath.
 */
using Client.Utils;
using zalroVex.Data;
using zalroVex.UI.Pad;
using zalroVex.Utls;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace zalroVex.Graph
{
    public class GraphShotObject
    {
        public int key;
        /// <summary>
        /// Drives update: Wait starts the work, Working keeps waiting, and Success or Fail ends the
        /// job. In the shown code, only StartWork moves the state out of Working.
        /// </summary>
        public GraphShotState state;
        /// <summary>
        /// Must hold a GraphShotArgObject, because StartWork casts it with as and dereferences the
        /// result at once.
        /// </summary>
        public object content;
        /// <summary>
        /// Selects the branch in StartWork and is copied into returnObject.shotType for the
        /// callback.
        /// </summary>
        public GraphShotType dataSourceType;
        /// <summary>
        /// Callback started as a coroutine with returnObject once the job has finished; may be
        /// null, in which case nothing is called.
        /// </summary>
        public GraphShotObject.OnCallOver method;
        private object args;
        /// <summary>
        /// Rendering surface used by the create paths; it is taken from the argument object at the
        /// start of StartWork.
        /// </summary>
        private SwingCurveImageGraph baseGraph;
        /// <summary>
        /// Result handed to method. StartWork copies the inputs into it before any branch runs, so
        /// the callback sees them even when the job fails.
        /// </summary>
        private GraphShotReturnObject returnObject;
        private GraphShotArgObject argObject;

        public GraphShotObject(int key, GraphShotState state, GraphShotType _dataSourceType, object obj, GraphShotObject.OnCallOver method, object _args)
        {
            this.key = key;
            this.state = state;
            this.content = obj;
            this.method = method;
            this.returnObject = new GraphShotReturnObject();
            this.dataSourceType = _dataSourceType;
        }

        /// <summary>
        /// Polling step that returns true once the job is finished. A Wait object is set to Working
        /// before StartWork is started, so a later call cannot start the work again. Working and
        /// any other state return false. In Success or Fail, the state is copied into returnObject
        /// and the callback, if set, is started on that call; the state itself is left unchanged.
        /// </summary>
        public bool update()
        {
            if (this.state == GraphShotState.Wait)
            {
                this.state = GraphShotState.Working;
                Common.StartCoroutine(this.StartWork());
            }
            else if (this.state == GraphShotState.Success)
            {
                this.returnObject.state = this.state;
                if (this.method != null)
                    Common.StartCoroutine(this.method(this.returnObject));
                return true;
            }
            else if (this.state == GraphShotState.Fail)
            {
                this.returnObject.state = this.state;
                if (this.method != null)
                    Common.StartCoroutine(this.method(this.returnObject));
                return true;
            }
            return false;
        }

        public IEnumerator StartWork()
        {
            // Every branch below reads these inputs. A content that is not a GraphShotArgObject
            // makes inargs null, and the next line throws.
            GraphShotArgObject inargs = this.content as GraphShotArgObject;
            this.baseGraph = inargs.baseGraph;
            this.returnObject.gridType = inargs.gridType;
            this.returnObject.graphType = inargs.graphType;
            this.returnObject.graphData = inargs.graphData;
            this.returnObject.swingData = inargs.swingData;
            this.returnObject.graphCalcData = inargs.graphCalcData;
            this.returnObject.shotType = this.dataSourceType;
            // Each branch yields the Coroutine returned by its helper, so this method resumes only
            // after the helper has finished writing resultParam. A dataSourceType matching no
            // branch leaves state at Working, so update keeps returning false.
            if (this.dataSourceType == GraphShotType.CreateCoordinate)
            {
                CoroutineParam resultParam = new CoroutineParam();
                yield return this.CreateCoordinateTexture(inargs.gridType, inargs.graphData, resultParam);
                if (resultParam.param == null)
                    this.state = GraphShotState.Fail;
                else
                {
                    Texture2D _texture = resultParam.param as Texture2D;
                    this.returnObject.texture = _texture;
                    this.state = GraphShotState.Success;
                }
            }
            else if (this.dataSourceType == GraphShotType.LoadCoordinate)
            {
                CoroutineParam resultParam = new CoroutineParam();
                yield return this.LoadCoordinateTexture(inargs.gridType, inargs.graphData, resultParam);
                // The load helper leaves param null when the cache file could not be read.
                if (resultParam.param == null)
                    this.state = GraphShotState.Fail;
                else
                {
                    Texture2D _texture = resultParam.param as Texture2D;
                    this.returnObject.texture = _texture;
                    this.state = GraphShotState.Success;
                }
            }
            else if (this.dataSourceType == GraphShotType.SaveCoordinate)
            {
                CoroutineParam resultParam = new CoroutineParam();
                yield return this.SaveCoordinateTexture(inargs.graphType, inargs.gridType, inargs.graphData, inargs.texture, resultParam);
                // Save helpers report "1" after writing the file and "0" when the texture is null;
                // anything other than "1" counts as a failure.
                if (!resultParam.param.Equals("1"))
                    this.state = GraphShotState.Fail;
                else
                    this.state = GraphShotState.Success;
            }
            else if (this.dataSourceType == GraphShotType.CreateCurve)
            {
                CoroutineParam resultParam = new CoroutineParam();
                yield return this.CreateCurveTexture(inargs.gridType, inargs.graphType, inargs.graphData, inargs.swingData, resultParam);
                if (resultParam.param == null)
                    this.state = GraphShotState.Fail;
                else
                {
                    Texture2D _texture = resultParam.param as Texture2D;
                    this.returnObject.texture = _texture;
                    this.state = GraphShotState.Success;
                }
            }
            else if (this.dataSourceType == GraphShotType.LoadCurve)
            {
                CoroutineParam resultParam = new CoroutineParam();
                // Curve images are cached per swing and table, so swingData.syncVersion and
                // graphData must be set for this type; SaveCurve builds the same key.
                yield return this.LoadCurveTexture(inargs.gridType, inargs.graphType, inargs.swingData.syncVersion.id, inargs.graphData.ID, resultParam);
                if (resultParam.param == null)
                    this.state = GraphShotState.Fail;
                else
                {
                    Texture2D _texture = resultParam.param as Texture2D;
                    this.returnObject.texture = _texture;
                    this.state = GraphShotState.Success;
                }
            }
            else if (this.dataSourceType == GraphShotType.SaveCurve)
            {
                CoroutineParam resultParam = new CoroutineParam();
                yield return this.SaveCurveTexture(inargs.gridType, inargs.graphType, inargs.swingData.syncVersion.id, inargs.graphData.ID, inargs.texture, resultParam);
                if (!resultParam.param.Equals("1"))
                    this.state = GraphShotState.Fail;
                else
                    this.state = GraphShotState.Success;
            }
            else if (this.dataSourceType == GraphShotType.CurveRange)
            {
                CoroutineParam resultParam = new CoroutineParam();
                yield return this.CreateRangeCurveTexture(inargs.gridType, inargs.graphType, inargs.graphCalcData, resultParam);
                // Unlike the other create paths, a missing texture does not fail the job: state
                // still becomes Success, and this branch leaves returnObject.texture unset.
                if (resultParam.param != null)
                {
                    Texture2D _texture = resultParam.param as Texture2D;
                    this.returnObject.texture = _texture;
                }
                this.state = GraphShotState.Success;
            }
        }

        private Coroutine CreateRangeCurveTexture(GraphGridType gridType, GraphType graphType, GraphCalcData _graphCalcData, CoroutineParam param)
        {
            return Common.StartCoroutine(this.CreateRangeCurveTexture_impl(gridType, graphType, _graphCalcData, param));
        }

        /// <summary>
        /// Renders a curve from precomputed calculation data and captures it. The graph is cleared
        /// and its camera settings refreshed, then sized from the grid type: line width from
        /// GetLineSize and target size from GetRenderTextureSize. graphCalcData is assigned before
        /// CreateCurveTextrue so that the drawing uses it.
        /// </summary>
        private IEnumerator CreateRangeCurveTexture_impl(GraphGridType gridType, GraphType graphType, GraphCalcData _graphCalcData, CoroutineParam param)
        {
            this.baseGraph.Clear();
            this.baseGraph.RefreashCamreaSettings();
            int num = GraphCommon.GetLineSize(gridType);
            Vector2 textureSize = GraphCommon.GetRenderTextureSize(gridType);
            this.baseGraph.SetParam((float)num, textureSize, _graphCalcData.graphData);
            this.baseGraph.Initialize();
            this.baseGraph.graphCalcData = _graphCalcData;
            this.baseGraph.CreateCurveTextrue();
            // Waits for the end of the frame so the drawing made above has been rendered before
            // ScreenShot is called.
            yield return new WaitForEndOfFrame();
            Texture2D texture = this.baseGraph.ScreenShot();
            param.param = texture;
        }

        private Coroutine CreateCurveTexture(GraphGridType gridType, GraphType graphType, MT_Data_Graph graphData, SwingClubData swingClubData, CoroutineParam param)
        {
            return Common.StartCoroutine(this.CreateCurveTexture_impl(gridType, graphType, graphData, swingClubData, param));
        }

        /// <summary>
        /// Follows the same sequence as the range path, except that the curve comes from
        /// UpdateGraph with the swing data instead of assigned calculation data.
        /// </summary>
        private IEnumerator CreateCurveTexture_impl(GraphGridType gridType, GraphType graphType, MT_Data_Graph graphData, SwingClubData swingClubData, CoroutineParam param)
        {
            this.baseGraph.Clear();
            this.baseGraph.RefreashCamreaSettings();
            int num = GraphCommon.GetLineSize(gridType);
            Vector2 textureSize = GraphCommon.GetRenderTextureSize(gridType);
            this.baseGraph.SetParam((float)num, textureSize, graphData);
            this.baseGraph.Initialize();
            this.baseGraph.UpdateGraph(swingClubData);
            this.baseGraph.CreateCurveTextrue();
            yield return new WaitForEndOfFrame();
            Texture2D texture = this.baseGraph.ScreenShot();
            param.param = texture;
        }

        private Coroutine LoadCurveTexture(GraphGridType gridType, GraphType graphType, string swingid, int tableId, CoroutineParam param)
        {
            return Common.StartCoroutine(this.LoadCurveTexture_impl(gridType, graphType, swingid, tableId, param));
        }

        /// <summary>
        /// Reads a cached curve PNG keyed by grid type, graph type, swing id and table id. The
        /// texture is created at the render size, and LoadImage replaces its contents and size with
        /// the decoded image. param is set only when the file was read and decoded; otherwise it
        /// stays null. Finishes in one step without waiting a frame.
        /// </summary>
        private IEnumerator LoadCurveTexture_impl(GraphGridType gridType, GraphType graphType, string swingid, int tableId, CoroutineParam param)
        {
            string fileName = CommonVariable.GraphCachePath + "/" + SwingCurveImageFactory.GetGraphPictureName(gridType, graphType, swingid, tableId);
            byte[] bytes = FileHelper.GetNormalBuffer(fileName);
            Vector2 textureSize = GraphCommon.GetRenderTextureSize(gridType);
            Texture2D texture = new Texture2D((int)textureSize.x, (int)textureSize.y, TextureFormat.ARGB32, false);
            if (bytes != null && texture.LoadImage(bytes))
                param.param = texture;
            yield break;
        }

        private Coroutine SaveCurveTexture(GraphGridType gridType, GraphType graphType, string swingId, int tableId, Texture2D _texture, CoroutineParam param)
        {
            return Common.StartCoroutine(this.SaveCurveTexture_impl(gridType, graphType, swingId, tableId, _texture, param));
        }

        /// <summary>
        /// Writes the texture as PNG under the same cache name that LoadCurveTexture_impl reads,
        /// then reports "1". A null texture writes nothing and reports "0"; the Unity object
        /// comparison also treats a destroyed texture as null.
        /// </summary>
        private IEnumerator SaveCurveTexture_impl(GraphGridType gridType, GraphType graphType, string swingId, int tableId, Texture2D texture, CoroutineParam param)
        {
            if ((UnityEngine.Object)texture != (UnityEngine.Object)null)
            {
                string fileName = CommonVariable.GraphCachePath + "/" + SwingCurveImageFactory.GetGraphPictureName(gridType, graphType, swingId, tableId);
                byte[] bytes = texture.EncodeToPNG();
                FileHelper.WriteFile(fileName, bytes);
                param.param = "1";
            }
            else
                param.param = "0";
            yield break;
        }

        private Coroutine SaveCoordinateTexture(GraphType graphType, GraphGridType gridType, MT_Data_Graph graphData, Texture2D _texture, CoroutineParam param)
        {
            return Common.StartCoroutine(this.SaveCoordinateTexture_impl(graphType, gridType, graphData, _texture, param));
        }

        private IEnumerator SaveCoordinateTexture_impl(GraphType graphType, GraphGridType gridType, MT_Data_Graph graphData, Texture2D texture, CoroutineParam param)
        {
            if ((UnityEngine.Object)texture != (UnityEngine.Object)null)
            {
                // The coordinate image name always uses GraphType.Curve, so it is keyed by grid
                // type alone and matches the name LoadCoordinateTexture_impl reads; the graphType
                // argument does not change it.
                string fileName = CommonVariable.GraphCachePath + "/" + SwingCurveImageFactory.GetCoordinatePictureName(gridType, GraphType.Curve);
                byte[] bytes = texture.EncodeToPNG();
                FileHelper.WriteFile(fileName, bytes);
                param.param = "1";
            }
            else
                param.param = "0";
            yield break;
        }

        private Coroutine LoadCoordinateTexture(GraphGridType type, MT_Data_Graph graphData, CoroutineParam param)
        {
            return Common.StartCoroutine(this.LoadCoordinateTexture_impl(type, graphData, param));
        }

        /// <summary>
        /// Uses the same read and decode steps as the curve loader, for the per-grid-type
        /// coordinate image; param stays null if the file is missing or cannot be decoded.
        /// </summary>
        private IEnumerator LoadCoordinateTexture_impl(GraphGridType type, MT_Data_Graph graphData, CoroutineParam param)
        {
            string fileName = CommonVariable.GraphCachePath + "/" + SwingCurveImageFactory.GetCoordinatePictureName(type, GraphType.Curve);
            byte[] bytes = FileHelper.GetNormalBuffer(fileName);
            Vector2 textureSize = GraphCommon.GetRenderTextureSize(type);
            Texture2D texture = new Texture2D((int)textureSize.x, (int)textureSize.y, TextureFormat.ARGB32, false);
            if (bytes != null && texture.LoadImage(bytes))
                param.param = texture;
            yield break;
        }

        private Coroutine CreateCoordinateTexture(GraphGridType graphType, MT_Data_Graph graphData, CoroutineParam param)
        {
            return Common.StartCoroutine(this.CreateCoordinateTexture_impl(graphType, graphData, param));
        }

        /// <summary>
        /// Draws only the coordinate frame for the grid type and captures it after the frame ends.
        /// Unlike the curve paths, the graph is not cleared and its camera settings are not
        /// refreshed before SetParam.
        /// </summary>
        private IEnumerator CreateCoordinateTexture_impl(GraphGridType gridtype, MT_Data_Graph graphData, CoroutineParam param)
        {
            int num = GraphCommon.GetLineSize(gridtype);
            Vector2 textureSize = GraphCommon.GetRenderTextureSize(gridtype);
            this.baseGraph.SetParam((float)num, textureSize, graphData);
            this.baseGraph.Initialize();
            this.baseGraph.CreateCoordinate();
            yield return new WaitForEndOfFrame();
            Texture2D texture = this.baseGraph.ScreenShot();
            param.param = texture;
        }

        /// <summary>
        /// Callback type: receives the GraphShotReturnObject typed as object, and update runs it as
        /// a coroutine.
        /// </summary>
        public delegate IEnumerator OnCallOver(object args);
    }
}
