/*
 * Singleton that opens comment windows for the current hit or test data and holds comment state
 * shared with them. Start resolves the default person and both camera objects and creates a
 * tagUpList holder. AddNewTag and AddTestTag copy the first person's current config data into
 * fields here before opening the matching comment window. When the person cannot play, they open a
 * history window instead. hitDataFrameChange raises DGClosePlanel and records the person's play
 * index.
 */
using UnityEngine;
using System.Collections.Generic;
using zalroVex.Data;
using zalroVex.UI.Pad;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class CommentTagMag : MonoSingleton<CommentTagMag>
    {
        public GameObject centerPlane;
        public GameObject centerPlane2;
       
        public People people;
        public List<int> list1s = new List<int>();
        public HitConfigData currentHitConfigData = null;
        public TestConfigData currentTestHitConfigData = null;
        public HistoryListControllerSwing currentOpenSwingListWND = null;
        
        public CommentData commentData = null;
        public CommentDataList commentDataList = null;
        
        public Dictionary<string, CommentInfo> _commentTagItemDic = new Dictionary<string, CommentInfo>();
        public Dictionary<string, CommentData> _commentDataItemDic = new Dictionary<string, CommentData>();
      
        public SwingComment swingComment = null;
        
        /** 记录每组数据某帧是否有tag	frameid ,1 */
        public Dictionary<int, int> listFrameid = new Dictionary<int, int>();
        
        /// <summary>
        /// Written only by hitDataFrameChange, which copies people.PlayCurrentIndex into it.
        /// </summary>
        public int currentFrameID = 0;
        [SerializeField]
        private GameObject tagUpList = null;
        
        public CommentEditType commentEditType;
        public delegate void DeletegateClosePanel();

        /// <summary>
        /// hitDataFrameChange invokes DGClosePlanel after a null check, so having no subscribers is
        /// allowed.
        /// </summary>
        public event DeletegateClosePanel DGClosePlanel;
        public event DeletegateClosePanel DGClosePlanelAtOnce;
        private bool loadPreviousComment = true;
        /// <summary>
        /// Fills only the references not already set in the Inspector, so serialized values take
        /// precedence over the defaults from PeopleMag and CameraMag.
        /// </summary>
        void initialize()
        {
            if (people == null)
            {
                people = PeopleMag.Instance.FirstPeople;
            }
            if (centerPlane == null)
            {
                centerPlane = CameraMag.Instance.Camera1.gameObject;
            }
            if (centerPlane2 == null)
            {
                centerPlane2 = CameraMag.Instance.Camera2.gameObject;
            }
            initializeTagUpList();
        }

        void initializeTagUpList()
        {
            // Created only when none was serialized; no parent is set, so it becomes a root object
            // in the scene.
            if (tagUpList == null)
            {
                tagUpList = new GameObject("tagUpList");
                tagUpList.transform.localScale = new Vector3(1, 1, 1);
                tagUpList.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        void Start()
        {
            initialize();
        }

        void Update()
        {
        }

        /** 播放器播放的时候,切换一个数据就关闭其他所有变化的UI */
        public void hitDataFrameChange(int frame)
        {
            // Does nothing while the person cannot play, leaving panels open and currentFrameID
            // unchanged.
            if (!people.IsCanPlay())
            {
                return;
            }
            if (DGClosePlanel != null)
            {
                DGClosePlanel();
            }
            currentFrameID = people.PlayCurrentIndex;
        }

        public void ChangeHistoryData()
        {
        }
        
        public void ChangeHistoryData(HitConfigData data)
        {
        }
        /** 添加训练回放tag*/
        public void AddTestTag()
        {
            // people is resolved again here because this method may run before Start has called
            // initialize.
            if (people == null)
            {
                people = PeopleMag.Instance.FirstPeople;
            }
            // Without playable data, the history window opens instead of the test comment window.
            if (!people.IsCanPlay())
            {
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                return;
            }
            // Reads G_PeopleList[0] rather than people; a null config keeps whatever
            // currentTestHitConfigData was stored before.
            if (PeopleMag.Instance.G_PeopleList[0].CurrentTestConfigData != null)
            {
                currentTestHitConfigData = PeopleMag.Instance.G_PeopleList[0].CurrentTestConfigData;
            }
            ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_TESTDATACOMMENTWINDOW, SHOW_EFFECT.ZOOM, true, true);
        }

        /** 添加下场击球tag*/
        public void AddNewTag()
        {
            if (people == null)
            {
                people = PeopleMag.Instance.FirstPeople;
            }
            if (!people.IsCanPlay())
            {
                // The history window depends on the open data type; for any other type no window
                // opens and the method still returns.
                if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Blank)
                {
                    ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                }
                else if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW_SWING, SHOW_EFFECT.ZOOM, true, true);
                }
                return;
            }
            // As in AddTestTag, a null config leaves the previously stored currentHitConfigData in
            // place for the comment window.
            if (PeopleMag.Instance.G_PeopleList[0].CurrentHitConfigData != null)
            {
                currentHitConfigData = PeopleMag.Instance.G_PeopleList[0].CurrentHitConfigData;
            }

            ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, SHOW_EFFECT.ZOOM, true, true);
        }
    }
}
