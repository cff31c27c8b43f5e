using System.Collections.Generic;
using System.Linq;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// The swing mappings sent in one list sync. The list is the object's only member, so the
    /// sender can cut it out of the JSON text (first '[' to last ']') as the bare array the server
    /// takes.
    /// </summary>
    public class UploadSwingDataList : Json_BasicInfo
    {
        public List<HitConfigData> swingDataList;

        public UploadSwingDataList(List<HitConfigData> swingDataList)
        {
            this.swingDataList = swingDataList;
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Set("swingDataList", swingDataList.Select(s => s.Serialize(vercode)).ToList());
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            swingDataList = json.Get<List<object>>("swingDataList").Select(o => new HitConfigData(o as Dictionary<string, object>, vercode)).ToList();
        }
    }
}
