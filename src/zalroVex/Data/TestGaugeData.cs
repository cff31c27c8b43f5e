/*
 * Holds a screening test's measured gauges, grouped into steps, and converts them to and from
 * MiniJson. Each step is found by its actionId and holds a list of gauge records. Each gauge is
 * found by its TestGaugeType and stores its range, start value, side extremes, current value and
 * tempCalValue as plain floats. Both lookups return the first match or null, and neither checks
 * for duplicate keys.
 */
using System.Collections.Generic;
using System.Linq;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The gauge values of one screening test: per step (one action of the test) the gauges that
    /// step measures.
    /// </summary>
    public class TestGaugeData : Json_BasicInfo
    {
        /// <summary>
        /// Written and read as a plain integer; nothing here checks it against the test's mapping.
        /// </summary>
        public int testID;
        public SyncVersion syncVersion;
        public List<TestStepObject> stepList = new List<TestStepObject>();

        public TestGaugeData()
        {
            syncVersion = new SyncVersion();
        }

        public TestGaugeData(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        /// <summary>
        /// The step of the given action, or null.
        /// </summary>
        public TestStepObject GetTestStepObject(int actionId)
        {
            // The first step with that actionId is returned, so a later step with the same
            // actionId is never reached.
            return stepList.FirstOrDefault(s => s.actionId == actionId);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("DataVersionCode", vercode);
            json.SetInteger("testID", testID);
            json.Set("syncVersion", syncVersion.Serialize(vercode));
            json.Set("stepList", stepList.Select(s => s.Serialize(vercode)).ToList());
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            testID = json.GetInteger("testID");
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);
            // There is no fallback to an empty list here, unlike SnapShotData and SwingGrade, so
            // whatever Get returns for stepList goes straight to Select.
            stepList = json.Get<List<object>>("stepList").Select(o => new TestStepObject(o as Dictionary<string, object>, vercode)).ToList();
        }
    }

    public class TestStepObject : Json_BasicInfo
    {
        public int step;
        /// <summary>
        /// GetTestStepObject looks steps up by this value, not by step; step is stored and read
        /// back but not used for lookup here.
        /// </summary>
        public int actionId;
        public List<TestGaugeObject> gaugeList = new List<TestGaugeObject>();

        public TestStepObject()
        {
        }

        public TestStepObject(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        /// <summary>
        /// The gauge of the given type, or null.
        /// </summary>
        public TestGaugeObject GetTestGaugeObject(TestGaugeType gaugeType)
        {
            // The first gauge of that type is returned, so a second gauge of the same type is
            // never reached.
            return gaugeList.FirstOrDefault(g => g.gaugeType == gaugeType);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("step", step);
            json.SetInteger("actionId", actionId);
            json.Set("gaugeList", gaugeList.Select(g => g.Serialize(vercode)).ToList());
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            step = json.GetInteger("step");
            actionId = json.GetInteger("actionId");
            // As with stepList, there is no empty-list fallback for a missing gaugeList.
            gaugeList = json.Get<List<object>>("gaugeList").Select(o => new TestGaugeObject(o as Dictionary<string, object>, vercode)).ToList();
        }
    }

    /// <summary>
    /// One gauge of a step: its range from the table, the value at the step's start, the extremes
    /// seen to the left (negative) and right (positive), the latest value and the result.
    /// </summary>
    public class TestGaugeObject : Json_BasicInfo
    {
        public int gaugeID;
        public TestGaugeType gaugeType;
        /// <summary>
        /// Stored with each gauge together with maxValue, so a saved result keeps the range that
        /// came from the table.
        /// </summary>
        public float minValue;
        public float maxValue;
        public float startValue;
        public float leftValue;
        public float rightValue;
        public float curValue;
        /// <summary>
        /// Stored and read back like the other values; nothing in these classes computes it.
        /// </summary>
        public float tempCalValue;

        public TestGaugeObject()
        {
        }

        public TestGaugeObject(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("gaugeID", gaugeID);
            json.SetInteger("gaugeType", (int)gaugeType);
            json.SetFloat("minValue", minValue);
            json.SetFloat("maxValue", maxValue);
            json.SetFloat("startValue", startValue);
            json.SetFloat("leftValue", leftValue);
            json.SetFloat("rightValue", rightValue);
            json.SetFloat("curValue", curValue);
            json.SetFloat("tempCalValue", tempCalValue);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            gaugeID = json.GetInteger("gaugeID");
            gaugeType = (TestGaugeType)json.GetInteger("gaugeType");
            minValue = json.GetFloat("minValue");
            maxValue = json.GetFloat("maxValue");
            startValue = json.GetFloat("startValue");
            leftValue = json.GetFloat("leftValue");
            rightValue = json.GetFloat("rightValue");
            curValue = json.GetFloat("curValue");
            tempCalValue = json.GetFloat("tempCalValue");
        }
    }
}
