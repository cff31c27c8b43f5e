/*
 * Singleton that owns one lazily built object per table, seventeen in all, each reached through a
 * pair of properties. CheckTableX builds the table on first use with its name and the shared
 * datatype, then runs CheckVersion once. TableX goes through CheckTableX and then runs Initialize
 * once, guarded by its mTablenitializeX flag. A caller can therefore check a table's version
 * without loading it, and the first TableX read does construction, CheckVersion and Initialize in
 * that order. All tables share the datatype value that Instance sets to 0 when the singleton is
 * created.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace Client.TableConversion
{
    /// <summary>
    /// 表管理器
    /// </summary>
    public class TableManager
    {
        /// <summary>
        /// Set on the first Instance or GetInstance call and kept from then on; nothing here resets
        /// it.
        /// </summary>
        static private TableManager _instance;

        //表格数据源类型
        private int datatype;
        //Club表格存储
        private MT_Table_Club mTableClub;
        /// <summary>
        /// Each mTablenitialize flag is set before its Initialize call, so if Initialize throws,
        /// the flag stays true and later TableX reads return the table without retrying Initialize.
        /// </summary>
        private bool mTablenitializeClub = false;
        //ColorCard表格存储
        private MT_Table_ColorCard mTableColorCard;
        /// <summary>
        /// Separate from mTableColorCard: CheckTableColorCard can build the table while this flag
        /// stays false until TableColorCard is read.
        /// </summary>
        private bool mTablenitializeColorCard = false;
        //Graph表格存储
        private MT_Table_Graph mTableGraph;
        private bool mTablenitializeGraph = false;
        //GraphCurve表格存储
        private MT_Table_GraphCurve mTableGraphCurve;
        private bool mTablenitializeGraphCurve = false;
        //Language表格存储
        private MT_Table_Language mTableLanguage;
        private bool mTablenitializeLanguage = false;
        //Prompt表格存储
        private MT_Table_Prompt mTablePrompt;
        private bool mTablenitializePrompt = false;
        //Settings表格存储
        private MT_Table_Settings mTableSettings;
        private bool mTablenitializeSettings = false;
        //SkinColor表格存储
        private MT_Table_SkinColor mTableSkinColor;
        private bool mTablenitializeSkinColor = false;
        //StringMessage表格存储
        private MT_Table_StringMessage mTableStringMessage;
        private bool mTablenitializeStringMessage = false;
        //TestAction表格存储
        private MT_Table_TestAction mTableTestAction;
        private bool mTablenitializeTestAction = false;
        //TestConfig表格存储
        private MT_Table_TestConfig mTableTestConfig;
        private bool mTablenitializeTestConfig = false;
        //TestGaugeIndex表格存储
        private MT_Table_TestGaugeIndex mTableTestGaugeIndex;
        private bool mTablenitializeTestGaugeIndex = false;
        //Turorial表格存储
        private MT_Table_Turorial mTableTurorial;
        private bool mTablenitializeTurorial = false;
        //TurorialCatalog表格存储
        private MT_Table_TurorialCatalog mTableTurorialCatalog;
        private bool mTablenitializeTurorialCatalog = false;
        //TurorialID表格存储
        private MT_Table_TurorialID mTableTurorialID;
        private bool mTablenitializeTurorialID = false;
        //UrlConfig表格存储
        private MT_Table_UrlConfig mTableUrlConfig;
        private bool mTablenitializeUrlConfig = false;
        //TrainConfig表格存储
        private MT_Table_TrainConfig mTableTrainConfig;
        private bool mTablenitializeTrainConfig = false;

        static public TableManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TableManager();
                    // datatype is assigned only here, so every table constructor below receives 0.
                    _instance.datatype = 0;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Method form of Instance; both return the same object.
        /// </summary>
        static public TableManager GetInstance() { return Instance; }

        /// <summary>
        /// Club获取
        /// </summary>
        public MT_Table_Club CheckTableClub
        {
            get
            {
                // Construction and CheckVersion happen together, and only while the field is still
                // null, so repeated reads of CheckTableClub do not repeat the version check.
                if (mTableClub == null)
                {
                    mTableClub = new MT_Table_Club("Club", datatype);
                    mTableClub.CheckVersion();
                }
                return mTableClub;
            }
        }
        public MT_Table_Club TableClub
        {
            get
            {
                if (!mTablenitializeClub)
                {
                    mTablenitializeClub = true;
                    // Going through CheckTableClub rather than the field makes sure the table
                    // exists and has run CheckVersion before Initialize on the first read.
                    CheckTableClub.Initialize();
                }
                return CheckTableClub;
            }
        }
        /// <summary>
        /// ColorCard获取
        /// </summary>
        public MT_Table_ColorCard CheckTableColorCard
        {
            get
            {
                if (mTableColorCard == null)
                {
                    // Built with the name "ColorCard" and the shared datatype; CheckVersion runs
                    // straight after, so no caller gets a ColorCard table that skipped it.
                    mTableColorCard = new MT_Table_ColorCard("ColorCard", datatype);
                    mTableColorCard.CheckVersion();
                }
                return mTableColorCard;
            }
        }
        public MT_Table_ColorCard TableColorCard
        {
            get
            {
                if (!mTablenitializeColorCard)
                {
                    mTablenitializeColorCard = true;
                    // Initialize runs once here; later reads of TableColorCard go straight to
                    // returning CheckTableColorCard, which is the same object.
                    CheckTableColorCard.Initialize();
                }
                return CheckTableColorCard;
            }
        }
        /// <summary>
        /// Graph获取
        /// </summary>
        public MT_Table_Graph CheckTableGraph
        {
            get
            {
                if (mTableGraph == null)
                {
                    // The name passed to each constructor matches the suffix of its property, here
                    // "Graph".
                    mTableGraph = new MT_Table_Graph("Graph", datatype);
                    mTableGraph.CheckVersion();
                }
                return mTableGraph;
            }
        }
        public MT_Table_Graph TableGraph
        {
            get
            {
                if (!mTablenitializeGraph)
                {
                    mTablenitializeGraph = true;
                    // Only TableGraph triggers Initialize; code that reads CheckTableGraph alone
                    // gets a table that has only been version-checked.
                    CheckTableGraph.Initialize();
                }
                return CheckTableGraph;
            }
        }
        /// <summary>
        /// GraphCurve获取
        /// </summary>
        public MT_Table_GraphCurve CheckTableGraphCurve
        {
            get
            {
                if (mTableGraphCurve == null)
                {
                    // The field must be assigned before CheckVersion is called on it; swapping
                    // these two lines would call CheckVersion through a null field.
                    mTableGraphCurve = new MT_Table_GraphCurve("GraphCurve", datatype);
                    mTableGraphCurve.CheckVersion();
                }
                return mTableGraphCurve;
            }
        }
        public MT_Table_GraphCurve TableGraphCurve
        {
            get
            {
                if (!mTablenitializeGraphCurve)
                {
                    mTablenitializeGraphCurve = true;
                    // Once-only Initialize keyed on mTablenitializeGraphCurve, as for the other
                    // tables.
                    CheckTableGraphCurve.Initialize();
                }
                return CheckTableGraphCurve;
            }
        }
        /// <summary>
        /// Language获取
        /// </summary>
        public MT_Table_Language CheckTableLanguage
        {
            get
            {
                if (mTableLanguage == null)
                {
                    // The object built here is shared by every caller of CheckTableLanguage and
                    // TableLanguage.
                    mTableLanguage = new MT_Table_Language("Language", datatype);
                    mTableLanguage.CheckVersion();
                }
                return mTableLanguage;
            }
        }
        public MT_Table_Language TableLanguage
        {
            get
            {
                if (!mTablenitializeLanguage)
                {
                    mTablenitializeLanguage = true;
                    // The first TableLanguage read pays for construction, the version check and
                    // Initialize; later reads are just a flag test and a field read.
                    CheckTableLanguage.Initialize();
                }
                return CheckTableLanguage;
            }
        }
        /// <summary>
        /// Prompt获取
        /// </summary>
        public MT_Table_Prompt CheckTablePrompt
        {
            get
            {
                if (mTablePrompt == null)
                {
                    // Built on the first read of either CheckTablePrompt or TablePrompt, whichever
                    // comes first.
                    mTablePrompt = new MT_Table_Prompt("Prompt", datatype);
                    mTablePrompt.CheckVersion();
                }
                return mTablePrompt;
            }
        }
        public MT_Table_Prompt TablePrompt
        {
            get
            {
                if (!mTablenitializePrompt)
                {
                    mTablenitializePrompt = true;
                    // If CheckTablePrompt was read earlier, Initialize runs on that existing
                    // object rather than a new one.
                    CheckTablePrompt.Initialize();
                }
                return CheckTablePrompt;
            }
        }
        /// <summary>
        /// Settings获取
        /// </summary>
        public MT_Table_Settings CheckTableSettings
        {
            get
            {
                if (mTableSettings == null)
                {
                    // The datatype passed here is the 0 set in Instance, as for every table.
                    mTableSettings = new MT_Table_Settings("Settings", datatype);
                    mTableSettings.CheckVersion();
                }
                return mTableSettings;
            }
        }
        public MT_Table_Settings TableSettings
        {
            get
            {
                if (!mTablenitializeSettings)
                {
                    mTablenitializeSettings = true;
                    // Because the flag is already true, a read of TableSettings made from inside
                    // Initialize returns the table without calling Initialize again.
                    CheckTableSettings.Initialize();
                }
                return CheckTableSettings;
            }
        }
        /// <summary>
        /// SkinColor获取
        /// </summary>
        public MT_Table_SkinColor CheckTableSkinColor
        {
            get
            {
                if (mTableSkinColor == null)
                {
                    // A null field is the only trigger for construction, and the field is not
                    // cleared here, so an existing SkinColor table is not rebuilt.
                    mTableSkinColor = new MT_Table_SkinColor("SkinColor", datatype);
                    mTableSkinColor.CheckVersion();
                }
                return mTableSkinColor;
            }
        }
        public MT_Table_SkinColor TableSkinColor
        {
            get
            {
                if (!mTablenitializeSkinColor)
                {
                    mTablenitializeSkinColor = true;
                    // No shown code clears mTablenitializeSkinColor, so Initialize for SkinColor
                    // runs at most once.
                    CheckTableSkinColor.Initialize();
                }
                return CheckTableSkinColor;
            }
        }
        /// <summary>
        /// StringMessage获取
        /// </summary>
        public MT_Table_StringMessage CheckTableStringMessage
        {
            get
            {
                if (mTableStringMessage == null)
                {
                    // Built with the name "StringMessage"; CheckVersion follows immediately, in
                    // the same getter call.
                    mTableStringMessage = new MT_Table_StringMessage("StringMessage", datatype);
                    mTableStringMessage.CheckVersion();
                }
                return mTableStringMessage;
            }
        }
        public MT_Table_StringMessage TableStringMessage
        {
            get
            {
                if (!mTablenitializeStringMessage)
                {
                    mTablenitializeStringMessage = true;
                    // On later reads this branch is skipped and the cached StringMessage table is
                    // returned as it stands.
                    CheckTableStringMessage.Initialize();
                }
                return CheckTableStringMessage;
            }
        }
        /// <summary>
        /// TestAction获取
        /// </summary>
        public MT_Table_TestAction CheckTableTestAction
        {
            get
            {
                if (mTableTestAction == null)
                {
                    // Built with the name "TestAction"; the version check happens here even if
                    // TableTestAction is never read.
                    mTableTestAction = new MT_Table_TestAction("TestAction", datatype);
                    mTableTestAction.CheckVersion();
                }
                return mTableTestAction;
            }
        }
        public MT_Table_TestAction TableTestAction
        {
            get
            {
                if (!mTablenitializeTestAction)
                {
                    mTablenitializeTestAction = true;
                    // Initialize for TestAction only ever runs through this property, never
                    // through CheckTableTestAction.
                    CheckTableTestAction.Initialize();
                }
                return CheckTableTestAction;
            }
        }
        /// <summary>
        /// TestConfig获取
        /// </summary>
        public MT_Table_TestConfig CheckTableTestConfig
        {
            get
            {
                if (mTableTestConfig == null)
                {
                    // Built with the name "TestConfig" and the shared datatype, followed by its
                    // version check.
                    mTableTestConfig = new MT_Table_TestConfig("TestConfig", datatype);
                    mTableTestConfig.CheckVersion();
                }
                return mTableTestConfig;
            }
        }
        public MT_Table_TestConfig TableTestConfig
        {
            get
            {
                if (!mTablenitializeTestConfig)
                {
                    mTablenitializeTestConfig = true;
                    // Setting the flag first also means the TestConfig table counts as initialized
                    // while Initialize is still running.
                    CheckTableTestConfig.Initialize();
                }
                return CheckTableTestConfig;
            }
        }
        /// <summary>
        /// TestGaugeIndex获取
        /// </summary>
        public MT_Table_TestGaugeIndex CheckTableTestGaugeIndex
        {
            get
            {
                if (mTableTestGaugeIndex == null)
                {
                    // Built with the name "TestGaugeIndex"; this field and its flag are separate
                    // from every other table's, so tables load independently.
                    mTableTestGaugeIndex = new MT_Table_TestGaugeIndex("TestGaugeIndex", datatype);
                    mTableTestGaugeIndex.CheckVersion();
                }
                return mTableTestGaugeIndex;
            }
        }
        public MT_Table_TestGaugeIndex TableTestGaugeIndex
        {
            get
            {
                if (!mTablenitializeTestGaugeIndex)
                {
                    mTablenitializeTestGaugeIndex = true;
                    // Reading TableTestGaugeIndex does not load any other table; each table loads
                    // only when its own property is read.
                    CheckTableTestGaugeIndex.Initialize();
                }
                return CheckTableTestGaugeIndex;
            }
        }
        /// <summary>
        /// Turorial获取
        /// </summary>
        public MT_Table_Turorial CheckTableTurorial
        {
            get
            {
                if (mTableTurorial == null)
                {
                    // The name string "Turorial" is passed exactly as spelled, matching the class
                    // and property names.
                    mTableTurorial = new MT_Table_Turorial("Turorial", datatype);
                    mTableTurorial.CheckVersion();
                }
                return mTableTurorial;
            }
        }
        public MT_Table_Turorial TableTurorial
        {
            get
            {
                if (!mTablenitializeTurorial)
                {
                    mTablenitializeTurorial = true;
                    // The first TableTurorial read runs CheckVersion, if not done yet, and then
                    // Initialize.
                    CheckTableTurorial.Initialize();
                }
                return CheckTableTurorial;
            }
        }
        /// <summary>
        /// TurorialCatalog获取
        /// </summary>
        public MT_Table_TurorialCatalog CheckTableTurorialCatalog
        {
            get
            {
                if (mTableTurorialCatalog == null)
                {
                    // Built with the name "TurorialCatalog"; construction and CheckVersion happen
                    // inside the getter on first access.
                    mTableTurorialCatalog = new MT_Table_TurorialCatalog("TurorialCatalog", datatype);
                    mTableTurorialCatalog.CheckVersion();
                }
                return mTableTurorialCatalog;
            }
        }
        public MT_Table_TurorialCatalog TableTurorialCatalog
        {
            get
            {
                if (!mTablenitializeTurorialCatalog)
                {
                    mTablenitializeTurorialCatalog = true;
                    // The once-only guard is the flag, not a null check, because the object may
                    // already exist from a CheckTableTurorialCatalog read.
                    CheckTableTurorialCatalog.Initialize();
                }
                return CheckTableTurorialCatalog;
            }
        }
        /// <summary>
        /// TurorialID获取
        /// </summary>
        public MT_Table_TurorialID CheckTableTurorialID
        {
            get
            {
                if (mTableTurorialID == null)
                {
                    // Built with the name "TurorialID" and the shared datatype.
                    mTableTurorialID = new MT_Table_TurorialID("TurorialID", datatype);
                    mTableTurorialID.CheckVersion();
                }
                return mTableTurorialID;
            }
        }
        public MT_Table_TurorialID TableTurorialID
        {
            get
            {
                if (!mTablenitializeTurorialID)
                {
                    mTablenitializeTurorialID = true;
                    // Later reads of TableTurorialID return the same object that
                    // CheckTableTurorialID holds.
                    CheckTableTurorialID.Initialize();
                }
                return CheckTableTurorialID;
            }
        }
        /// <summary>
        /// UrlConfig获取
        /// </summary>
        public MT_Table_UrlConfig CheckTableUrlConfig
        {
            get
            {
                if (mTableUrlConfig == null)
                {
                    // Built with the name "UrlConfig"; CheckVersion runs before any caller can
                    // reach the object.
                    mTableUrlConfig = new MT_Table_UrlConfig("UrlConfig", datatype);
                    mTableUrlConfig.CheckVersion();
                }
                return mTableUrlConfig;
            }
        }
        public MT_Table_UrlConfig TableUrlConfig
        {
            get
            {
                if (!mTablenitializeUrlConfig)
                {
                    mTablenitializeUrlConfig = true;
                    // Initialize for UrlConfig is triggered only by this first TableUrlConfig
                    // read.
                    CheckTableUrlConfig.Initialize();
                }
                return CheckTableUrlConfig;
            }
        }
        /// <summary>
        /// TrainConfig获取
        /// </summary>
        public MT_Table_TrainConfig CheckTableTrainConfig
        {
            get
            {
                if (mTableTrainConfig == null)
                {
                    // Built with the name "TrainConfig"; it is created on first access like the
                    // other sixteen tables.
                    mTableTrainConfig = new MT_Table_TrainConfig("TrainConfig", datatype);
                    mTableTrainConfig.CheckVersion();
                }
                return mTableTrainConfig;
            }
        }
        public MT_Table_TrainConfig TableTrainConfig
        {
            get
            {
                if (!mTablenitializeTrainConfig)
                {
                    mTablenitializeTrainConfig = true;
                    // Same order as every table: construction and CheckVersion through
                    // CheckTableTrainConfig, then Initialize once.
                    CheckTableTrainConfig.Initialize();
                }
                return CheckTableTrainConfig;
            }
        }
    }
}
