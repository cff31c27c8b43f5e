/*
 * Drives what two recorded figures show: body parts, analysis lines, ghost copies of the club
 * along its path, joint trails and laser hit points. Start copies the figure list from PeopleMag,
 * and Awake creates one club-ghost dictionary per figure position. The Show*Line methods only set
 * flags on a figure's bodyLine. The joint-trail methods subscribe cached delegates to a
 * RenderLine's OnRender, and those delegates emit GL vertices. Update calls Show every frame,
 * which creates, reveals or hides club copies against each figure's playback index. Ghosts are
 * hidden until ShowClub(true) is called.
 */
using zalroVex.Data;
using zalroVex.UI.Pad;
using Client.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Groups the renderers of one body part so they can be shown or hidden together, and records the
/// last visibility set on them.
/// </summary>
[Serializable]
public class RenderItem
{
    public List<Renderer> render;
    public List<Renderer> boneRenders;
    public List<Renderer> jointRenders;
    public bool isShow = true;
    public RenderItem()
    {
        render = new List<Renderer>();
        boneRenders = new List<Renderer>();
        jointRenders = new List<Renderer>();
    }
    /// <summary>
    /// The count is read before the loop, so the renderers appended during the loop are not visited
    /// again. A list of n entries ends with 2n, each added one being the Renderer found on an
    /// object with the same name as an original entry.
    /// </summary>
    public void GetOther()
    {
        int count = render.Count;
        for (int i = 0; i < count; i++)
        {
            Renderer renderer = GameObject.Find(render[i].gameObject.name).GetComponent<Renderer>();
            render.Add(renderer);
        }
    }

    public List<Renderer> Render
    {
        get
        {
            return render;
        }
    }

    public List<Renderer> BoneRenders
    {
        get
        {
            return boneRenders;
        }
    }

    public List<Renderer> JointRenders
    {
        get
        {
            return jointRenders;
        }
    }
}

public class PeopleShowMag :MonoSingleton<PeopleShowMag> 
{
    /// <summary>
    /// Filled once in Start from PeopleMag. Index 0 is addressed as the main figure and index 1 as
    /// the other.
    /// </summary>
    private People[] peoples;

    [SerializeField]
    private RenderLine[] renderLine;
    [SerializeField]
    private Material backMat;
    [SerializeField]
    private Material whiteMat;
    /// <summary>
    /// Distance added to each end of a segment drawn by RenderlineLogic.
    /// </summary>
    [SerializeField]
    private float lineLength = 1;
    /// <summary>
    /// Read every frame by Show: when false, the club ghosts are hidden instead of updated.
    /// </summary>
    private bool isShow;
    [SerializeField]
    private Color minColor, maxColor;
    /// <summary>
    /// Offset between a joint trail and each extra parallel copy drawn beside it.
    /// </summary>
    [SerializeField]
    private Vector3 addLineOffsize;
    /// <summary>
    /// Number of extra parallel copies drawn per trail segment. Zero or less draws only the main
    /// segment.
    /// </summary>
    [SerializeField]
    private int addLineSize;
    /// <summary>
    /// Step in recorded frames between trail vertices. It must be positive, because
    /// RenderJointslineLogic divides by it.
    /// </summary>
    [SerializeField]
    private int interval;
    /// <summary>
    /// One dictionary per figure position, mapping a recorded frame index to the club copy made for
    /// that frame.
    /// </summary>
    private List<Dictionary<int, GameObject>> clubObjs = new List<Dictionary<int, GameObject>>();
    /// <summary>
    /// Maps a recorded frame index to the point where that frame's ray hit the ground layer. It is
    /// rebuilt on each laser render.
    /// </summary>
    private Dictionary<int, Vector3> laserPosMap = new Dictionary<int, Vector3>();
    /// <summary>
    /// Replaces a figure's RenderLine and then asks SettingControlProcess to reapply options from
    /// user data, passing false.
    /// </summary>
    public void SetRenderLine(int index, RenderLine line)
    {
        renderLine[index] = line;
        SettingControlProcess.Instance.RefreshSettingOptionsByUserData(false);
    }

    public void Start()
    {
        peoples = PeopleMag.Instance.G_PeopleList.ToArray();
    }

    /// <summary>
    /// As in each isMain variant below, true selects peoples[0] and false selects peoples[1]. A
    /// null bodyLine leaves nothing changed, and the flag only takes effect where bodyLine reads
    /// it.
    /// </summary>
    public void ShowRibcageForwardTiltLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowRibcageForwardTiltLine = ctrl; 
    }
    public void ShowPelvisForwardTiltLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowHipForwardTiltLine = ctrl;
    }
    public void ShowHipTiltLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowHipSideTiltLine = ctrl;
    }
    public void ShowRibcageTiltLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowRibcageSideTiltLine = ctrl;
    }
    public void ShowShoulderTiltLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowShoulderTiltLine = ctrl;
    }
    public void ShowLeadElbowAngleLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowLeadElbowAngle = ctrl;
    }
    public void ShowTrailElbowAngleLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowTrailElbowAngle = ctrl;
    }
    public void ShowLeadKneeAngleLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowLeadKneeAnlge = ctrl;
    }
    public void ShowTrailKneeAngleLine(bool ctrl, bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowTrailKneeAnlge = ctrl;
    }

    /// <summary>
    /// A null info returns early. When peoples is empty, people stays null and is handed to
    /// SkelectonScale.SetScale as is. The index itself is not range-checked.
    /// </summary>
    public void RefreshSkeletonScale(int index,BodyInfo info)
    {
        if (info == null) return;
        People people = null;
        if (peoples.Length >= 1)
        {
            people = peoples[index];
        }
        SkelectonScale.SetScale(people, info);
    }

    /// <summary>
    /// 头部区域的线
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="isMain"></param>
    public void ShowHeadLine(bool ctrl,bool isMain)
    {
        var body = isMain ? peoples[0].bodyLine : peoples[1].bodyLine;
        if (body != null)
            body.isShowHeadLine = ctrl;
    }

    /// <summary>
    /// Lengthens the segment by lineLength past both ends along its direction. For example,
    /// (0,0,0)–(2,0,0) with lineLength 1 becomes (-1,0,0)–(3,0,0). Equal points give a zero
    /// direction, so nothing is lengthened.
    /// </summary>
    private void RenderlineLogic(Vector3 pos1, Vector3 pos2, Color color)
    {
        Vector3 dir = (pos2 - pos1).normalized;
        pos1 = pos1 - dir * lineLength;
        pos2 = pos2 + dir * lineLength;
        GL.Color(color);
        // The two vertices are emitted as one pair, so the GL mode opened by the caller decides
        // how they connect.
        GL.Vertex(pos1);
        GL.Vertex(pos2);
    }
    /// <summary>
    /// Adding the same delegate twice subscribes it twice, and -= removes one occurrence.
    /// Unsubscribing only works when the same delegate instance is passed.
    /// </summary>
    private void ShowLine(bool ctrl, RenderLine.RenderLogic logic, RenderLine renderline)
    {
        if (ctrl)
        {
            renderline.OnRender += logic;
        }
        else
        {
            renderline.OnRender -= logic;
        }
    }

    private void RenderLine(SkeletonType type1, SkeletonType type2, Color color, People people)
    {
        // Looks up both skeleton transforms at call time, so the segment follows their current
        // positions.
        Vector3 pos1 = people.GetSkeleton(type1).position;
        Vector3 pos2 = people.GetSkeleton(type2).position;
        RenderlineLogic(pos1, pos2, color);
    }

    /// <summary>
    /// Part indices 15 and 16 are handled differently from the rest. They toggle one skeleton
    /// object (SkeletonList[10] or [14]) plus that part's joint renderers. Every other index
    /// toggles its plain, bone and joint renderers. Null entries are skipped in each case.
    /// </summary>
    private void SetRenderVis(bool isShow, int index, People _people)
    {
        if (index == 15)
        {
            _people.SkeletonList[10].gameObject.SetActive(isShow);
            for (int i = 0; i < _people.renderArray[index].jointRenders.Count; i++)
            {
                if (_people.renderArray[index].jointRenders[i] != null)
                    _people.renderArray[index].jointRenders[i].gameObject.SetActive(isShow);
            }
        }
        else if (index == 16)
        {
            _people.SkeletonList[14].gameObject.SetActive(isShow);
            for (int i = 0; i < _people.renderArray[index].jointRenders.Count; i++)
            {
                if (_people.renderArray[index].jointRenders[i] != null)
                    _people.renderArray[index].jointRenders[i].gameObject.SetActive(isShow);
            }
        }
        else
        {
            for (int i = 0; i < _people.renderArray[index].Render.Count; i++)
            {
                if (_people.renderArray[index].render[i] != null)
                    _people.renderArray[index].render[i].gameObject.SetActive(isShow);
            }
            for (int i = 0; i < _people.renderArray[index].BoneRenders.Count; i++)
            {
                if (_people.renderArray[index].BoneRenders[i] != null)
                    _people.renderArray[index].BoneRenders[i].gameObject.SetActive(isShow);
            }
            for (int i = 0; i < _people.renderArray[index].jointRenders.Count; i++)
            {
                if (_people.renderArray[index].jointRenders[i] != null)
                    _people.renderArray[index].jointRenders[i].gameObject.SetActive(isShow);
            }
     
        }
        // Stored after the objects change, so isShow reflects the last requested state for every
        // index.
        _people.renderArray[index].isShow = isShow;

    }
   
    /// <summary>
    /// 球杆显隐
    /// </summary>
    /// <param name="isShow"></param>
    public void setClubVisual(bool isShow)
    {
        // Toggles SkeletonList[21] on both figures, so peoples must hold at least two entries.
        peoples[0].SkeletonList[21].gameObject.SetActive(isShow);
        peoples[1].SkeletonList[21].gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 显示骨骼
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="index"></param> //身体部位
    /// <param name="peopleIndex"></param> //人物:自己或教师，0为自己，1为教师
    public void  ShowBodysObj(bool isShow,int index, int peopleIndex)
	    {
        // A figure index outside 0..1 is silently ignored.
        if(peopleIndex >=0 && peopleIndex <= 1)    
        this.SetRenderVis(isShow,index, peoples[peopleIndex]);
    }
    public void ShowBodysObj(bool isShow, int peopleIndex)
    {
        // Applies the same visibility to all 17 part indices, 0 to 16, including the two special
        // ones. peopleIndex is not range-checked here.
        for (int i = 0; i < 17; i++)
        {
            this.SetRenderVis(isShow, i, peoples[peopleIndex]);
        }
    }

    /// <summary>
    /// 膝盖中心线
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowKneesLine(bool ctrl, int peopleIndex)
    {
        // The peopleIndex variants address peoples directly by position rather than through
        // isMain. A null bodyLine leaves nothing changed.
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowKneesLine = ctrl;
	}

    /// <summary>
    /// 大腿中心线
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowThighLine(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowUpLegCenterLine = ctrl;
    }

    public void ShowHipLine(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowHipLine = ctrl;
    }

    public void ShowShoulderLine(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowShoulderLine = ctrl;
    }

    public void ShowRibcageLine(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowRibcageLine = ctrl;
    }

    public void ShowSpineForwardTiltLine(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowForwardTiltLine = ctrl;
    }

    public void ShowSpineLineSideTilt(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowSideTitle = ctrl;
    }

    public void ShowLeadWristLine(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowLeadWrist = ctrl;
    }

    public void ShowLeadArmAdductionLine(bool ctrl, int peopleIndex)
    {
        var body = peoples[peopleIndex].bodyLine;
        if (body != null)
            body.isShowLeadArmAdduction = ctrl;
    }
    #region 球杆显示
    public void ShowClub(bool ctrl)
    {
        // Only records the request. The next Update's call to Show does the creating or hiding.
        isShow = ctrl;
    }
    public void Show()
    {
        if (isShow)
        {
            // Figures whose objects are inactive in the hierarchy are skipped, so their ghosts
            // keep their previous state.
            for (int k = 0; k < peoples.Length; k++)
            {
                if (peoples[k].gameObject.activeInHierarchy)
                {
                    for (int i = 0; i < peoples[k].ClubPathIndexList.Count; i++)
                    {
                        int index = peoples[k].ClubPathIndexList[i];
                        // Recorded club frames at or before playback are shown, and later ones are
                        // hidden. For example, with PlayCurrentIndex 40 and path frames {10, 30,
                        // 50}, frames 10 and 30 show and 50 hides. Scrubbing backward hides ghosts
                        // without destroying them.
                        if (index <= peoples[k].PlayCurrentIndex)
                        {
                            // Each frame's copy is created once and cached, so later passes only
                            // toggle it.
                            if (!clubObjs[k].ContainsKey(index))
                            {
                                Color color = GetColor(peoples[k], index);
                                Vector3 rot = peoples[k].SkeletonTypeRotList[SkeletonType.Club][index];
                                Vector3 pos = peoples[k].SkeletonTypePosList[SkeletonType.Club][index];
                                // Clones the figure's current club at that frame's recorded club
                                // position and Euler rotation.
                                GameObject obj = Instantiate(peoples[k].CurrentClubObj.gameObject, pos, Quaternion.Euler(rot)) as GameObject;
                                obj.SetActive(true);
                                // Copies the source layer onto the root object only, not onto its
                                // children.
                                obj.layer = peoples[k].CurrentClubObj.gameObject.layer;
                                SetObjColor(obj, color);
                                clubObjs[k].Add(index, obj);
                            }
                            else
                            {
                                clubObjs[k][index].SetActive(true);
                            }
                        }
                        else
                        {
                            if (clubObjs[k].ContainsKey(index))
                            {
                                clubObjs[k][index].SetActive(false);
                            }
                        }

                    }
                }
            }
        }
        else
        {
            DisabledClub();
        }
    }
    private void SetObjColor(GameObject obj,Color color)
    {
        // Reading renderer.material gives each renderer its own material instance. The clone's
        // colour therefore does not alter the shared club material.
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
        for (int r = 0; r < renderers.Length; r++)
        {
            // Takes only the shader from Base.It.RenderClubMat and clears the texture, so the flat
            // colour alone tints the copy.
            renderers[r].material.shader = Base.It.RenderClubMat.shader;
            renderers[r].material.mainTexture = null;
            renderers[r].material.color = color;
        }
    }
    private Color GetColor(People people, int index)
    {
        // peakData[3] is the frame that splits the colours. For example, with peakData[3] = 25,
        // frame 24 is blue and frame 25 is red.
        int startIndex = people.CurrentSwingClubData.peakData[3];
        if(index < startIndex)
        {
            return Color.blue;
        }
        else
        {
            return Color.red;
        }
    }
    public void ClearClubPath()
    {
        ClearPeople1ClubPath();
        ClearPeople2ClubPath();
    }
    public void ClearPeople1ClubPath()
    {
        // Destroys the ghosts of figures flagged IsMain. Their dictionaries are emptied
        // afterwards, so Show rebuilds those ghosts as playback reaches them again.
        for (int i = 0; i < peoples.Length; i++)
        {
            if (peoples[i].IsMain)
            {
                Dictionary<int, GameObject> infos = clubObjs[i];
                foreach (KeyValuePair<int, GameObject> item in infos)
                {
                    Destroy(item.Value);
                }
            }

        }
        for (int i = 0; i < peoples.Length; i++)
        {
            if (peoples[i].IsMain)
            {
                clubObjs[i].Clear();
            }
        }
    }
    public void ClearPeople2ClubPath()
    {
        // Same as the main-figure version, but for figures whose IsMain is false.
        for (int i = 0; i < peoples.Length; i++)
        {
            if (!peoples[i].IsMain)
            {
                Dictionary<int, GameObject> infos = clubObjs[i];
                foreach (KeyValuePair<int, GameObject> item in infos)
                {
                    Destroy(item.Value);
                }
            }

        }
        for (int i = 0; i < peoples.Length; i++)
        {
            if (!peoples[i].IsMain)
            {
                clubObjs[i].Clear();
            }
        }
    }
    /// <summary>
    /// Hides ghosts without destroying them, skipping figures that are inactive and any entries
    /// already destroyed.
    /// </summary>
    public void DisabledClub()
    {
        for (int i = 0; i < peoples.Length; i++)
        {
            if (peoples[i].gameObject.activeInHierarchy)
            {
                foreach (KeyValuePair<int, GameObject> item in clubObjs[i])
                {
                    if (item.Value != null && item.Value.activeInHierarchy)
                    {
                        item.Value.SetActive(false);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Club ghosts are reconciled against playback every frame.
    /// </summary>
    private void Update()
    {
        Show();
    }
    #endregion
    void Awake()
    {
        // Creates two entries, matching the two figure positions that Show and the clear methods
        // index into clubObjs.
        for (int i = 0; i < 2; i++)
        {
            clubObjs.Add(new Dictionary<int, GameObject>());
        }
    }

    #region 激光点

    private void GetLaserPosMap(SkeletonType type,People people)
    {
        // The frame range is peakData[3] to peakData[5], clipped to playback. For example, with
        // 20, 60 and PlayCurrentIndex 45, frames 20 to 45 are cast.
        int startIndex = people.CurrentSwingClubData.peakData[3];
        int endIndex = people.CurrentSwingClubData.peakData[5];
        if(endIndex > people.PlayCurrentIndex)
        {
            endIndex = people.PlayCurrentIndex;
        }
        for (int i = startIndex; i <= endIndex; i++)
        {
            Vector3 pos = people.SkeletonTypePosList[type][i];
            // The ray direction is the joint's local up axis, taken from that frame's recorded
            // Euler rotation.
            Vector3 dir = Quaternion.Euler(people.SkeletonTypeRotList[type][i]) * Vector3.up;
            RaycastHit info;
            // Rays reach at most 30 units and only hit colliders on the "people_ground" layer.
            // Frames that miss get no entry in the map.
            if (Physics.Raycast(pos, dir, out info, 30, LayerMask.GetMask("people_ground")))
            {
                if (info.collider != null)
                {
                    if (laserPosMap.ContainsKey(i))
                    {
                        laserPosMap[i] = info.point;
                    }
                    else
                    {
                        laserPosMap.Add(i, info.point);
                    }
                }
            }
        }
    }
    private void DrawLaserLine(SkeletonType type, People people)
    {
        // First draws one segment from the joint's current position to its current hit point, but
        // only if this frame's ray hit.
        if (laserPosMap.ContainsKey(people.PlayCurrentIndex))
        {
            Color color = Color.green;
            GL.Color(color);
            GL.Vertex(people.SkeletonTypePosList[type][people.PlayCurrentIndex]);
            GL.Vertex(laserPosMap[people.PlayCurrentIndex]);
        }

        int startIndex = people.CurrentSwingClubData.peakData[3];
        int endIndex = people.CurrentSwingClubData.peakData[5];
        if (endIndex > people.PlayCurrentIndex)
        {
            endIndex = people.PlayCurrentIndex;
        }
        List<Vector3> posInfos = new List<Vector3>();
        // Collects hit points in frame order over the same clipped range. Frames without a hit are
        // skipped, so their neighbours are joined directly.
        for (int i = startIndex; i <= endIndex; i++)
        {
            if (laserPosMap.ContainsKey(i))
                posInfos.Add(laserPosMap[i]);
        }
        // Connects consecutive hit points into a polyline. Fewer than two points draw nothing.
        if (posInfos.Count >= 2)
        {
            for (int i = 0; i < posInfos.Count - 1; i++)
            {
              Color color = Color.green;
              GL.Color(color);
              GL.Vertex(posInfos[i]);
              GL.Vertex(posInfos[i+1]);
            }
        }
    }

    private void RenderLaserLineLogic(SkeletonType type, People people)
    {
        // Cleared first, so each render recomputes hits for the current playback range only.
        laserPosMap.Clear();
        if (!people.SkeletonTypePosList.ContainsKey(type))
        {
            return;
        }
        if (!people.SkeletonTypeRotList.ContainsKey(type))
        {
            return;
        }
        int startIndex = people.CurrentSwingClubData.peakData[3];
        // Before the start frame there is nothing to cast or draw.
        if (people.PlayCurrentIndex < startIndex)
        {
            return;
        }
        GetLaserPosMap(type, people);

        DrawLaserLine(type, people);
    }
    #endregion

    #region 关节线

    private void RenderJointsline(SkeletonType type, People people)
    {
        // Types with no recorded positions draw nothing.
        if (people.SkeletonTypePosList.ContainsKey(type))
        {
            RenderJointslineLogic(people.SkeletonTypePosList[type], people);
        }
    }
    private void ShowJointsLine(bool ctrl, RenderLine.RenderLogic logic, RenderLine renderline)
    {
        if (ctrl)
        {
            renderline.OnRender += logic;
        }
        else
        {
            renderline.OnRender -= logic;
        }
        
    }
    /// <summary>
    /// Caches one delegate per type and figure, so a later unsubscribe passes the same instance
    /// that was subscribed.
    /// </summary>
    private Dictionary<string, RenderLine.RenderLogic> jointsLogics = new Dictionary<string, RenderLine.RenderLogic>();
    private RenderLine.RenderLogic GetJointsLogic(SkeletonType type, int peopleIndex)
    {
        // The key joins the enum name and figure index. For example, LeftForeArm for figure 1
        // gives "LeftForeArm_1".
        string key = type + "_" + peopleIndex;
        RenderLine.RenderLogic logic;
        if (!jointsLogics.TryGetValue(key, out logic))
        {
            // The closure reads peoples[peopleIndex] each time it runs, so it uses the figure
            // present at render time.
            logic = () => { RenderJointsline(type, peoples[peopleIndex]); };
            jointsLogics.Add(key, logic);
        }
        return logic;
    }
    public void ShowJointsLineClear()
    {
        // Clears the lines held by both figures' RenderLine objects.
        renderLine[0].ClearAllLines();
        renderLine[1].ClearAllLines();
    }
    public void ShowJointsLineClearP1()
    {
        renderLine[0].ClearAllLines();
    }
    public void ShowJointsLineClearP2()
    {
        renderLine[1].ClearAllLines();
    }


    private void RenderJointslineLogic(Vector3[] pos,People people)
    {
        // The end frame depends on playback. Zero gives 0. A positive index below the array length
        // gives index − 1, and one at or beyond it gives the length. A negative index gives length
        // − 1.
        int _endIndex = 0;
        if (people.PlayCurrentIndex == 0)
        {
            _endIndex = 0;
        }
        else if (people.PlayCurrentIndex > 0)
        {
            _endIndex = people.PlayCurrentIndex < pos.Length ? people.PlayCurrentIndex - 1 : pos.Length;
        }
        else
        {
            _endIndex = pos.Length - 1;
        }

        // Integer division sets the segment count. For example, interval 5 with _endIndex 22 gives
        // 22/5 = 4, so i runs 1 to 3 and draws frames 0–5, 5–10 and 10–15.
        for (int i = 1; i < _endIndex/ interval; i++)
        {
            // Each segment takes the colour of its end frame, so the trail changes colour at
            // peakData[3].
            Color color = GetColor(people, i * interval);
            GL.Color(color);
            GL.Vertex(pos[i * interval - interval]);
            GL.Vertex(pos[i * interval]);
            if (addLineSize > 0)
            {
                // Draws addLineSize extra copies of the segment, the j-th shifted by
                // addLineOffsize × j. For example, a size of 2 adds copies at 1× and 2× the
                // offset.
                for (int j = 1; j < addLineSize + 1; j++)
                {
                    GL.Vertex(pos[i * interval - interval] - addLineOffsize * j);
                    GL.Vertex(pos[i * interval] - addLineOffsize * j);
                }
            }
        }
    }


    /// <summary>
    /// 左手肘
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowLeftElbowJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.LeftForeArm, peopleIndex), renderLine[peopleIndex]);
    }
    /// <summary>
    /// 右手肘
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowRightElbowJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.RightForeArm, peopleIndex), renderLine[peopleIndex]);
    }
    /// <summary>
    /// 左手
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowLeftHandJoints(bool ctrl, int peopleIndex)
    {
        // Both hand methods trail SkeletonType.Club, so for one figure they share a single cached
        // delegate.
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.Club, peopleIndex), renderLine[peopleIndex]);
    }
    /// <summary>
    /// 右手
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowRightHandJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.Club, peopleIndex), renderLine[peopleIndex]);
    }
    /// <summary>
    /// 左膝盖
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowLeftNeekJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.LeftLeg, peopleIndex), renderLine[peopleIndex]);
    }
    /// <summary>
    /// 右膝盖
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="peopleIndex"></param>
    public void ShowRightNeekJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.RightLeg, peopleIndex), renderLine[peopleIndex]);
    }

    public void ShowHipJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.Hips, peopleIndex), renderLine[peopleIndex]);
    }

    public void ShowrRightArmJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.RightArm, peopleIndex), renderLine[peopleIndex]);
    }
    public void ShowrLeftArmJoints(bool ctrl, int peopleIndex)
    {
        ShowJointsLine(ctrl, GetJointsLogic(SkeletonType.LeftArm, peopleIndex), renderLine[peopleIndex]);
    }
    #endregion

}
