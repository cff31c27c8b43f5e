/*
 * Holds one club and converts it to and from a string-keyed dictionary for JSON storage. A club
 * starts either from a Club table row, which copies the row's values and gives it a new uid, or
 * from a saved dictionary, which restores every field including uid. Serialize and Deserialize use
 * the same eleven keys, so what one writes the other reads back key for key.
 */
using System.Collections.Generic;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// One club of a player's bag, first taken from a row of the Club table. Lengths are in the
    /// table's units; clubNum is the table row id the club pickers select by.
    /// </summary>
    public class ClubInfo : Json_BasicInfo
    {
        public string uid = string.Empty;
        public string ClubName = string.Empty;
        public int clubNum;
        public EnumClub type;
        public string number = string.Empty;
        public float clubLength;
        public float swingLength;
        public float gripLength;
        public float graspLength;
        public float lieAngle;
        public float loftAngle;

        public ClubInfo(MT_Data_Club club)
        {
            // Each ClubInfo made from the table gets a fresh id, so two clubs made from the same
            // row share clubNum but not uid.
            uid = Utls.Utils.GenerateId();
            ClubName = club.Name;
            clubNum = club.ID;
            // The cast does not check that Type is a defined EnumClub member; an unknown number is
            // kept as it is.
            type = (EnumClub)club.Type;
            number = club.Number;
            clubLength = club.ClubLength;
            swingLength = club.SwingLength;
            gripLength = club.GripLength;
            graspLength = club.GraspLength;
            lieAngle = club.LieAngle;
            loftAngle = club.LoftAngle;
        }

        public ClubInfo(Dictionary<string, object> json, int vercode)
        {
            // vercode is handed to Deserialize, which ignores it.
            Deserialize(json, vercode);
        }

        /// <summary>
        /// The name the bag selects a club by; the same text as ClubName.
        /// </summary>
        public string Name
        {
            get { return ClubName; }
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetString("uid", uid);
            json.SetString("ClubName", ClubName);
            json.SetInteger("clubNum", clubNum);
            // The enum is stored as its int and cast back in Deserialize, so renumbering EnumClub
            // members changes what saved clubs read as.
            json.SetInteger("type", (int)type);
            json.SetString("number", number);
            json.SetFloat("clubLength", clubLength);
            json.SetFloat("swingLength", swingLength);
            json.SetFloat("gripLength", gripLength);
            json.SetFloat("graspLength", graspLength);
            json.SetFloat("lieAngle", lieAngle);
            json.SetFloat("loftAngle", loftAngle);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            uid = json.GetString("uid");
            ClubName = json.GetString("ClubName");
            clubNum = json.GetInteger("clubNum");
            type = (EnumClub)json.GetInteger("type");
            number = json.GetString("number");
            clubLength = json.GetFloat("clubLength");
            swingLength = json.GetFloat("swingLength");
            gripLength = json.GetFloat("gripLength");
            graspLength = json.GetFloat("graspLength");
            lieAngle = json.GetFloat("lieAngle");
            loftAngle = json.GetFloat("loftAngle");
        }
    }
}
