/*
 * Holds a swing's list of named grade values and converts it to and from MiniJson. Name, value and
 * unit are all kept as text. A null or incomplete json leaves an empty list rather than failing.
 */
using System.Collections.Generic;
using System.Linq;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The key values a swing is graded by, each with its unit, as shown in the history.
    /// </summary>
    public class SwingGrade : Json_BasicInfo
    {
        public List<SwingGradeObject> gradeList = new List<SwingGradeObject>();

        public SwingGrade()
        {
        }

        public SwingGrade(Dictionary<string, object> json, int vercode)
        {
            // A null json, as for a mapping stored without a grade, leaves gradeList empty, so
            // HitConfigData never holds a null list.
            if (json != null)
            {
                Deserialize(json, vercode);
            }
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Set("gradeList", gradeList.Select(g => g.Serialize(vercode)).ToList());
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            // A missing gradeList reads as empty.
            List<object> list = json.Get<List<object>>("gradeList") ?? new List<object>();
            gradeList = list.Select(o => new SwingGradeObject(o as Dictionary<string, object>, vercode)).ToList();
        }
    }

    public class SwingGradeObject : Json_BasicInfo
    {
        public string name = string.Empty;
        /// <summary>
        /// Kept as text, so it is shown exactly as it was formatted when the entry was made;
        /// nothing here converts it to a number.
        /// </summary>
        public string value = string.Empty;
        public string unit = string.Empty;

        /// <summary>
        /// The only way to build an entry without json.
        /// </summary>
        public SwingGradeObject(string name, string value, string unit)
        {
            this.name = name;
            this.value = value;
            this.unit = unit;
        }

        public SwingGradeObject(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetString("name", name);
            json.SetString("value", value);
            json.SetString("unit", unit);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            name = json.GetString("name");
            value = json.GetString("value");
            unit = json.GetString("unit");
        }
    }
}
