/*
 * Holds one screening test's mapping record and converts it to and from MiniJson. It also builds
 * the per-step swing data paths and the gauge data path inside the test's folder. The
 * parameterless constructor gives both versions new ids, while the json constructor takes them
 * from Deserialize, which falls back to a fresh id for either one that is missing. The time is
 * written and parsed in one fixed invariant format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The mapping of one stored screening test: which test of the TestConfig table, for whom, when,
    /// its result and comment. A test lives in the folder &lt;yyyyMMddHHmmss&gt;_1_&lt;test id&gt;_test
    /// under testdata/, with testMapping, SwingData/step_&lt;step&gt; (plain .hd, encrypted .hs) per step
    /// (PeopleMag reads the step back from the digit after "step_")
    /// and TestGaugeData/&lt;test id&gt; (plain .txt, encrypted .ts).
    /// </summary>
    public class TestConfigData : Json_BasicInfo
    {
        /// <summary>
        /// Same format as the swing mapping: invariant culture and whole seconds only.
        /// </summary>
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public int testID;
        /// <summary>
        /// Null after the parameterless constructor; it must be set before Serialize, which calls
        /// userInfo.Serialize.
        /// </summary>
        public UserInfo userInfo;
        public SyncVersion testDataVersion;
        public SyncVersion gaugeDataVersion;
        public DateTime time = DateTime.Now;
        public bool isPass;
        public string comment = string.Empty;

        public TestConfigData()
        {
            testDataVersion = new SyncVersion();
            gaugeDataVersion = new SyncVersion();
        }

        public TestConfigData(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        /// <summary>
        /// For step 2 this gives &lt;test folder&gt;/&lt;swing data folder&gt;/step_2.hd; only the
        /// step number varies between the files of one test.
        /// </summary>
        public string GetTestStepDataFileName(int step)
        {
            return string.Format("{0}/{1}/step_{2}.hd", Utls.Utils.GetTestDataDirName(this), CommonVariable.SwingDataDirectory, step);
        }

        public string GetEncryptTestStepDataFileName(int step)
        {
            return string.Format("{0}/{1}/step_{2}.hs", Utls.Utils.GetTestDataDirName(this), CommonVariable.SwingDataDirectory, step);
        }

        public string GetTestGaugeDataFileName()
        {
            // Named by testDataVersion.id, not gaugeDataVersion.id, even though TestGaugeData
            // carries its own syncVersion.
            return string.Format("{0}/{1}/{2}.txt", Utls.Utils.GetTestDataDirName(this), CommonVariable.TestGaugeDataDirectory, testDataVersion.id);
        }

        public string GetEncryptTestGaugeDataFileName()
        {
            return string.Format("{0}/{1}/{2}.ts", Utls.Utils.GetTestDataDirName(this), CommonVariable.TestGaugeDataDirectory, testDataVersion.id);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("DataVersionCode", vercode);
            json.SetInteger("testID", testID);
            json.Set("userInfo", userInfo.Serialize(vercode));
            json.Set("testDataVersion", testDataVersion.Serialize(vercode));
            json.Set("gaugeDataVersion", gaugeDataVersion.Serialize(vercode));
            json.SetString("time", time.ToString(TimeFormat, CultureInfo.InvariantCulture));
            json.SetBoolean("isPass", isPass);
            json.SetString("comment", comment);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            testID = json.GetInteger("testID");
            userInfo = new UserInfo(json.Get<Dictionary<string, object>>("userInfo"), vercode);
            testDataVersion = new SyncVersion(json.Get<Dictionary<string, object>>("testDataVersion"), vercode);
            gaugeDataVersion = new SyncVersion(json.Get<Dictionary<string, object>>("gaugeDataVersion"), vercode);
            // ParseExact throws FormatException if the stored time does not match TimeFormat.
            time = DateTime.ParseExact(json.GetString("time"), TimeFormat, CultureInfo.InvariantCulture);
            isPass = json.GetBoolean("isPass");
            comment = json.GetString("comment");
        }
    }
}
