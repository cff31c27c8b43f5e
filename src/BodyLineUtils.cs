/*
 * Static helpers for the body-line overlays. They create BaseBodyLine components under a
 * ShowBodyLine, put line and number-label prefabs into a person's hierarchy, work out where a
 * label floats relative to the main camera, and recolor lines, triangles and surfaces by training
 * state. Coloring depends on shared UI state: MainUIContext's PlayerTrainState decides whether
 * alarm colors can apply at all. SetOutRangeAlert stores an overall out-of-range flag in
 * TrainActionView.isOutRange, which the state-based SetTriangleColor overload reads. Placing a
 * label takes two steps: CalculateLabelPosition produces a world point, then SetLabelPoistion
 * hands it to the ThreeDNumberItem.
 */
using Client.Effect;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.ThreeD;
using zalroVex.UI.Pad;
using UnityEngine;

/// <summary>
/// 身体线帮助类
/// </summary>
public class BodyLineUtils
{
    #region 颜色

    //== 颜色参数
    public static Color originBodyLineColor = new Color(30.0f / 255.0f, 181.0f / 255.0f, 172.0f / 255.0f, 255.0f / 255.0f);
    /// <summary>
    /// Triangle and surface colors carry an alpha below 255/255, so those meshes stay translucent;
    /// the alarm variants keep the same 35/255 alpha as the normal triangle color.
    /// </summary>
    public static Color originTriangleColor = new Color(2.0f / 255.0f, 213.0f / 255.0f, 255.0f / 255.0f, 35.0f / 255.0f);
    public static Color alarmTriangleColor = new Color(255.0f / 255.0f, 0.0f, 0.0f, 35.0f / 255.0f);
    public static Color originSurfaceColor = new Color(41.0f / 255.0f, 140.0f / 255.0f, 137.0f / 255.0f, 132.0f / 255.0f);
    public static Color alarmSurfaceColor = new Color(255.0f / 255.0f, 0.0f, 0.0f, 35.0f / 255.0f);

    #endregion

    /// <summary>
    /// The new GameObject is named after T's type name. T is added as a component and parented
    /// under the ShowBodyLine before Init runs, so whatever Init clones under its own transform
    /// also ends up under the ShowBodyLine.
    /// </summary>
    public static T CreateBodyLine<T>(People _people, ShowBodyLine _showBodyLine) where T : BaseBodyLine
    {
        var genericType = typeof(T).ToString();
        var obj = new GameObject(genericType);
        var bodyLine = Common.AddComponent<T>(obj);

        //== 添加到Bodayline
        Common.AddChild(_showBodyLine.gameObject.transform, bodyLine.gameObject.transform);
        // Init receives the person; the arm lines read _people.IsMain inside it to pick the render
        // layer, so a null person fails here.
        bodyLine.Init(_people, _showBodyLine);
        return bodyLine;
    }

    /// <summary>
    /// 设置警示 
    /// </summary>
    /// <param name="angle">超出角度</param>
    /// <param name="lineLabel"></param>
    /// <param name="bodyLine"></param>
    public static void SetOutRangeAlert(float angle, GameObject lineLabel, TrainObjectState state)
    {
        // Only the Train data type while the player is in Play state gets alert colors; every
        // other combination returns without touching the label or the shared flag.
        if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Train)
        {
            return;
        }
        if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState != PlayerTrainState.Play)
        {
            return;
        }
        //== 数字位置
        var label = lineLabel.GetComponent<ThreeDNumberItem>();
        var isOutRange = false;
        // The label color follows the check for this one state only.
        isOutRange = MonoSingleton<MainUIContext>.Instance.TrainActionModel.IsOutRange(state);
        label.SetOutRangeColor(isOutRange);
        // The shared flag instead holds the model's overall result. SetTriangleColor(GameObject,
        // TrainObjectState) reads it, so calling this first in a frame gives that call a current
        // value.
        TrainActionView.isOutRange = MonoSingleton<MainUIContext>.Instance.TrainActionModel.IsOutRange();

        //== 圆形
        if (TrainActionView.CurrentTrainGroupState == TrainGroupState.FreeTrain)
        {
            // In free training, the circle elements are updated with the angle only when the model
            // contains at least one of these six body parts.
            if (MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Knees) ||
                                        MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Thighs) ||
                                        MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Pelvis) ||
                                        MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Shoulders) ||
                                        MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Ribcage) ||
                                        MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Head))
            {
                MonoSingleton<Circle>.Instance.SetVisibleCircleElements(angle);
            }
        }
    }

    /// <summary>
    /// 设置标签位置
    /// </summary>
    /// <param name="position"></param>
    /// <param name="obj"></param>
    public static void SetLabelPoistion(Vector3 position, GameObject obj)
    {
        if (obj != null)
        {
            var noteNumber = Common.GetComponet<ThreeDNumberItem>(obj);
            if (noteNumber != null)
            {
                // The rotation is built from Camera1's forward vector alone, so the label's
                // orientation follows the camera and not the body line.
                var endQ = Quaternion.LookRotation(MonoSingleton<CameraMag>.Instance.Camera1.transform.forward);
                noteNumber.RefreshPosition(position, endQ);
            }
        }
    }

    /// <summary>
    /// 设置标签位置
    /// </summary>
    /// <param name="position"></param>
    /// <param name="obj"></param>
    public static void SetLabelPoistion(Vector3 position, Quaternion q, GameObject obj)
    {
        if (obj != null)
        {
            var noteNumber = Common.GetComponet<ThreeDNumberItem>(obj);
            if (noteNumber != null)
            {
                // The rotation is rebuilt from Camera1's forward here too, exactly as in the
                // two-argument overload.
                var endQ = Quaternion.LookRotation(MonoSingleton<CameraMag>.Instance.Camera1.transform.forward);
                noteNumber.RefreshPosition(position, endQ);
            }
        }
    }

    /// <summary>
    /// 克隆body线
    /// </summary>
    public static GameObject CloneBodyLine(Transform parent, bool isMain)
    {
        // The instance is placed at (1000, 1000, 1000) before it is parented, so it starts far
        // from the scene origin until RenderLine positions it.
        var body = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE);
        body.transform.position = Vector3.one * 1000;

        //== 设置皮肤
        var renderers = body.GetComponentsInChildren<Transform>();
        foreach (var item in renderers)
        {
            // Every Transform returned under the prefab, root included, gets layer 10 for the main
            // person and 9 otherwise.
            item.gameObject.layer = isMain ? 10 : 9;
        }
        //== 添加到角色
        Common.AddChild(parent, body.transform);

        return body;
    }

    public static GameObject CloneNumber(Transform parent, bool isMain)
    {
        var lineLabel = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_NUMBER);
        lineLabel.transform.position = Vector3.one * 1000;


        //== 设置皮肤
        var renderers = lineLabel.GetComponentsInChildren<Transform>();
        foreach (var item in renderers)
        {
            item.gameObject.layer = isMain ? 10 : 9;
        }

        //== 添加到角色
        Common.AddChild(parent, lineLabel.transform);

        //== 禁用 克隆体
        var itemNumber = lineLabel.GetComponent<ThreeDNumberItem>();
        // The cloneItem's NumberLabel is switched off, so only the primary number shows on a fresh
        // label.
        var point = itemNumber.cloneItem.GetComponent<NumberLabel>();
        point.SetActive(false);

        return lineLabel;
    }


    /// <summary>
    /// 计算关节标签位置
    /// </summary>
    /// <param name="center">标签中点</param>
    /// <param name="direction">方向</param>
    /// <param name="length">标签距关节的距离</param>
    public static Vector3 CalculateLabelPosition(Vector3 center, Vector3 direction, float length = 0.65f, float offset = 0.2f)
    {
        //== 方向
        var pos = center + direction.normalized * length;


        // A label point directly left or right of the camera is pushed further out to that side.
        // Example: camera at the origin with identity rotation, center (0,1,0), direction (2,0,0),
        // length 0.65 gives pos (0.65,1,0). camLeft is (-1,0,0), and the projection normalizes to
        // (1,0,0), so dot = -1. That is below -0.8, so pos moves 0.2 right to (0.85,1,0).
        var camLeft = (MonoSingleton<CameraMag>.Instance.Camera1.transform.rotation * Vector3.left).normalized;
        //== 方向向量
        var position = (pos - MonoSingleton<CameraMag>.Instance.Camera1.transform.position);
        //== 投影向量  精确判定
        var p = Vector3.Project(position, camLeft).normalized;
        // Because p is a normalized projection onto camLeft, dot is about 1, -1, or 0 when the
        // projection is zero, so the thresholds separate left, right and neither.
        float dot = Vector3.Dot(p, camLeft);

        // With dot near 0 neither branch runs and no sideways offset is applied.
        if (dot > 0.8f)
        {
            pos = (MonoSingleton<CameraMag>.Instance.Camera1.transform.rotation * Vector3.left) * offset + pos;
        }
        else if (dot < -0.8f)
        {
            pos = (MonoSingleton<CameraMag>.Instance.Camera1.transform.rotation * Vector3.right) * offset + pos;
        }
        // Finally the point is pulled 0.65 units toward the camera, whatever offset was used
        // above.
        pos = pos + ((MonoSingleton<CameraMag>.Instance.Camera1.transform.position - pos).normalized) * 0.65f;
        return pos;
    }


    /// <summary>
    /// 设置身体线颜色值
    /// </summary>
    /// <param name="lineObj"></param>
    /// <param name="isOutRange"></param>
    public static void SetBodyLineColor(GameObject lineObj, TrainObjectState state)
    {
        // The flag comes from the per-state model check. It only changes the color while in Play
        // state, since the bool overload ignores it otherwise.
        bool isOutRange = MonoSingleton<MainUIContext>.Instance.TrainActionModel.IsOutRange(state);
        SetBodyLineColor(lineObj, isOutRange);
    }


    /// <summary>
    /// 设置身体线颜色值
    /// </summary>
    /// <param name="lineObj"></param>
    /// <param name="isOutRange"></param>
    public static void SetBodyLineColor(GameObject lineObj, bool isOutRange = false)
    {
        // Only the first MeshRenderer found in the children is recolored. A missing renderer or
        // material makes the call a no-op.
        var renderer = lineObj.GetComponentInChildren<MeshRenderer>();
        if (renderer == null || renderer.material == null)
        {
            return;
        }
        // Outside Play the line is always reset to the normal color, even when isOutRange is true.
        if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
        {
            //== 设置关节线颜色
            if (isOutRange)
            {
                if (renderer.material.color != Color.red)
                {
                    renderer.material.color = Color.red;
                }
            }
            else
            {
                if (renderer.material.color != originBodyLineColor)
                {
                    renderer.material.color = originBodyLineColor;
                }
            }
        }
        else
        {
            if (renderer.material.color != originBodyLineColor)
            {
                renderer.material.color = originBodyLineColor;
            }
        }
    }

    /// <summary>
    /// 设置身体线颜色值
    /// </summary>
    /// <param name="lineObj"></param>
    /// <param name="isOutRange"></param>
    public static void SetTriangleColor(GameObject lineObj, TrainObjectState state)
    {
        // The state argument is not consulted; the color follows the overall flag that
        // SetOutRangeAlert stores.
        bool isOutRange = TrainActionView.isOutRange;

        SetTriangleColor(lineObj, isOutRange);
    }

    /// <summary>
    /// 设置身体线颜色值
    /// </summary>
    /// <param name="lineObj"></param>
    /// <param name="isOutRange"></param>
    public static void SetTriangleColor(GameObject triangle, bool isOutRange = false)
    {
        // The rules match SetBodyLineColor: a translucent red alarm color in Play when out of
        // range, and the normal triangle color in every other case.
        var renderer = triangle.GetComponentInChildren<MeshRenderer>();
        if (renderer == null || renderer.material == null)
        {
            return;
        }
        // Each write is guarded by a compare, so the material is only assigned when the color
        // actually changes.
        if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
        {
            //== 设置关节线颜色
            if (isOutRange)
            {
                if (renderer.material.color != alarmTriangleColor)
                {
                    renderer.material.color = alarmTriangleColor;
                }
            }
            else
            {
                if (renderer.material.color != originTriangleColor)
                {
                    renderer.material.color = originTriangleColor;
                }
            }
        }
        else
        {
            if (renderer.material.color != originTriangleColor)
            {
                renderer.material.color = originTriangleColor;
            }
        }
    }



    /// <summary>
    /// 设置身体面颜色值
    /// </summary>
    /// <param name="lineObj"></param>
    /// <param name="isOutRange"></param>
    public static void SetSurfaceColor(SurfaceModel lineObj, TrainObjectState state)
    {
        bool isOutRange = TrainActionView.isOutRange;

        SetSurfaceColor(lineObj, false);
    }

    /// <summary>
    /// 设置身体面颜色值
    /// </summary>
    /// <param name="lineObj"></param>
    /// <param name="isOutRange"></param>
    public static void SetSurfaceColor(SurfaceModel surfaceModel, bool isOutRange = false)
    {
        // Every panel in panelArray is handled on its own. Panels without a MeshRenderer or
        // material are skipped instead of ending the loop.
        if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
        {
            for (int i = 0; i < surfaceModel.panelArray.Length; i++)
            {
                var surface = surfaceModel.panelArray[i];
                var renderer = surface.GetComponent<MeshRenderer>();
                if (renderer == null || renderer.material == null)
                {
                    continue;
                }
                //== 设置关节线颜色
                if (isOutRange)
                {
                    if (renderer.material.color != alarmSurfaceColor)
                    {
                        renderer.material.color = alarmSurfaceColor;
                    }
                }
                else
                {
                    if (renderer.material.color != originSurfaceColor)
                    {
                        renderer.material.color = originSurfaceColor;
                    }
                }
            }
        }
        else
        {
            // Outside Play all panels are reset to the normal surface color.
            for (int i = 0; i < surfaceModel.panelArray.Length; i++)
            {
                var surface = surfaceModel.panelArray[i];
                var renderer = surface.GetComponent<MeshRenderer>();
                if (renderer == null || renderer.material == null)
                {
                    continue;
                }
                if (renderer.material.color != originSurfaceColor)
                {
                    renderer.material.color = originSurfaceColor;
                }
            }
        }
    }


    /// <summary>
    /// 向下激活
    /// </summary>
    public static void SetActiveDown(GameObject obj)
    {
        // Only ever deactivates; a null or already inactive object is left alone.
        if (obj != null)
        {
            if (obj.activeSelf)
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置激活
    /// </summary>
    public static void SetGameObjectVis(GameObject obj, bool state)
    {
        if (obj != null)
        {
            // SetActive is called only when the state actually differs, so repeated calls with the
            // same value do nothing.
            if (obj.activeSelf != state)
            {
                obj.SetActive(state);
            }
        }
    }
}
