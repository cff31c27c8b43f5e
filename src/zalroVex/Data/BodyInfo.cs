using System.Collections.Generic;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// Body sizes in centimetres: the height and wingspan the user gave, and the segment lengths the
    /// skeleton is scaled by. A new record is a 180 cm body with a 180 cm wingspan.
    /// </summary>
    public class BodyInfo : Json_BasicInfo
    {
        public float bodyHeightSkeleton = 180f;
        public float bodySwingspanSkeleton = 180f;
        public float head = 16f;
        public float neck = 11.3f;
        public float body = 57.3f;
        public float upperLeg = 44.1f;
        public float lowerLeg = 44.3f;
        public float heelHeight = 7f;
        public float shoulderWidth = 31.5f;
        public float upperArm = 27f;
        public float foreArm = 26.1f;
        public float palm = 18.9f;
        public float hipWidth = 22.9f;
        public float footLength = 26f;

        public BodyInfo()
        {
        }

        public BodyInfo(Dictionary<string, object> json, int vercode)
        {
            if (json != null)
            {
                Deserialize(json, vercode);
            }
        }

        /// <summary>
        /// A height or wingspan of 50 cm or less is not a body (the same bound the user merge
        /// uses): such a record gets the sizes of a new one.
        /// </summary>
        public void CheckBodyInfoData()
        {
            if (bodyHeightSkeleton <= 50 || bodySwingspanSkeleton <= 50)
            {
                Deserialize(new BodyInfo().Serialize(0), 0);
            }
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetFloat("bodyHeightSkeleton", bodyHeightSkeleton);
            json.SetFloat("bodySwingspanSkeleton", bodySwingspanSkeleton);
            json.SetFloat("head", head);
            json.SetFloat("neck", neck);
            json.SetFloat("body", body);
            json.SetFloat("upperLeg", upperLeg);
            json.SetFloat("lowerLeg", lowerLeg);
            json.SetFloat("heelHeight", heelHeight);
            json.SetFloat("shoulderWidth", shoulderWidth);
            json.SetFloat("upperArm", upperArm);
            json.SetFloat("foreArm", foreArm);
            json.SetFloat("palm", palm);
            json.SetFloat("hipWidth", hipWidth);
            json.SetFloat("footLength", footLength);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            bodyHeightSkeleton = json.GetFloat("bodyHeightSkeleton");
            bodySwingspanSkeleton = json.GetFloat("bodySwingspanSkeleton");
            head = json.GetFloat("head");
            neck = json.GetFloat("neck");
            body = json.GetFloat("body");
            upperLeg = json.GetFloat("upperLeg");
            lowerLeg = json.GetFloat("lowerLeg");
            heelHeight = json.GetFloat("heelHeight");
            shoulderWidth = json.GetFloat("shoulderWidth");
            upperArm = json.GetFloat("upperArm");
            foreArm = json.GetFloat("foreArm");
            palm = json.GetFloat("palm");
            hipWidth = json.GetFloat("hipWidth");
            footLength = json.GetFloat("footLength");
        }
    }
}
