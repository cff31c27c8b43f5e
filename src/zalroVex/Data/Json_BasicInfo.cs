/*
 * Defines the dictionary-based save format for the data classes. Each type turns its fields into a
 * string-keyed dictionary in Serialize and rebuilds them from one in Deserialize, passing a
 * version code on to nested items. PlayerHandData nests a list of HandJointData dictionaries, one
 * per joint, each holding a name and local Euler angles.
 */
using Client.MiniJson.Extension;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace zalroVex.Data
{
    [System.Serializable]
    public abstract class Json_BasicInfo
    {
        public abstract Dictionary<string, object> Serialize(int versionCode);
        public abstract void Deserialize(Dictionary<string, object> json, int versionCode);

    }
    public class PlayerHandData : Json_BasicInfo
    {
        public List<HandJointData> jointDataList;

        public PlayerHandData()
        {
            jointDataList = new List<HandJointData>();
        }
        /// <summary>
        /// Deserialize replaces jointDataList, so this constructor does not create an empty list
        /// first.
        /// </summary>
        public PlayerHandData(Dictionary<string, object> json, int vercode)
        {
            this.Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // ToList runs the lazy Select at once, so the dictionary holds finished per-joint
            // dictionaries rather than a query that would serialize again on every enumeration.
            var v = jointDataList.Select(c => c.Serialize(vercode));
            var s = v.ToList();
            dictionary.Set("jointDataList", s);
            return dictionary;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            List<object> list = json.Get<List<object>>("jointDataList");
            // Each entry is cast with 'as', so an entry that is not a string-keyed dictionary
            // reaches the HandJointData constructor as null.
            var v = list.Select(o => new HandJointData(o as Dictionary<string, object>, vercode));
            jointDataList = v.ToList();
        }
    }
    public class HandJointData : Json_BasicInfo
    {
        public string jointName = string.Empty;
        public UnityEngine.Vector3 localEuler = UnityEngine.Vector3.zero;

        public HandJointData(string _name, UnityEngine.Vector3 _localEuler)
        {
            this.jointName = _name;
            this.localEuler = _localEuler;
        }

        public HandJointData(Dictionary<string, object> json, int vercode)
        {
            this.Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.SetString("jointName", this.jointName);
            dictionary.SetVector3("localEuler", this.localEuler);
            return dictionary;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            jointName = json.GetString("jointName");
            localEuler = json.GetVector3("localEuler");
        }
    }
}
