using System.Collections.Generic;
using Client.Language;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    /// <summary>
    /// A user's identity and profile. The email is the user's id in UsersData; grasp_ClubeStyle
    /// true means right-handed. The group enums are the pickers' choices, the strings their texts.
    /// </summary>
    public class UserBaseInfo : Json_BasicInfo
    {
        public SyncVersion syncVersion;
        public string email = string.Empty;
        public string firstName = string.Empty;
        public string lastName = string.Empty;
        public string coachID = string.Empty;
        public UserType userType;
        public bool grasp_ClubeStyle = true;
        public GenderEnum gender;
        public UserAgeGroup userAgeEnum;
        public UserHDCPGroup userHDCPEnum;
        public UserHeightGroup userHeightEnum;
        public UserWeightGroup userWeightEnum;
        public string userAge = string.Empty;
        public string userHDCP = string.Empty;
        public string userHeight = string.Empty;

        public UserBaseInfo()
        {
            syncVersion = new SyncVersion();
        }

        public UserBaseInfo(Dictionary<string, object> json, int vercode) : this()
        {
            if (json != null)
            {
                Deserialize(json, vercode);
            }
        }

        /// <summary>
        /// English puts the given name first; Chinese and Japanese put the family name first.
        /// </summary>
        public string getCurrentLanguageShowName()
        {
            if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.English)
            {
                return (firstName + " " + lastName).Trim();
            }
            return (lastName + " " + firstName).Trim();
        }

        /// <summary>
        /// The user list's grouping and sort keys: [0] the initial letter of the shown name (its
        /// spell code, so a Chinese name is grouped by its pinyin), empty when that is not a letter;
        /// [1] the spell code of the name, [2] the name, [3] the email.
        /// </summary>
        public string[] GetInitialsNameType()
        {
            string name = getCurrentLanguageShowName();
            string spell = Utls.Utils.GetSpellCode(name).ToUpper();
            string initial = spell.Length > 0 && spell[0] >= 'A' && spell[0] <= 'Z' ? spell.Substring(0, 1) : string.Empty;
            return new string[] { initial, spell, name, email };
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Set("syncVersion", syncVersion.Serialize(vercode));
            json.SetString("email", email);
            json.SetString("firstName", firstName);
            json.SetString("lastName", lastName);
            json.SetString("coachID", coachID);
            json.SetInteger("userType", (int)userType);
            json.SetBoolean("grasp_ClubeStyle", grasp_ClubeStyle);
            json.SetInteger("gender", (int)gender);
            json.SetInteger("userAgeEnum", (int)userAgeEnum);
            json.SetInteger("userHDCPEnum", (int)userHDCPEnum);
            json.SetInteger("userHeightEnum", (int)userHeightEnum);
            json.SetInteger("userWeightEnum", (int)userWeightEnum);
            json.SetString("userAge", userAge);
            json.SetString("userHDCP", userHDCP);
            json.SetString("userHeight", userHeight);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);
            email = json.GetString("email");
            firstName = json.GetString("firstName");
            lastName = json.GetString("lastName");
            coachID = json.GetString("coachID");
            userType = (UserType)json.GetInteger("userType");
            grasp_ClubeStyle = json.GetBoolean("grasp_ClubeStyle");
            gender = (GenderEnum)json.GetInteger("gender");
            userAgeEnum = (UserAgeGroup)json.GetInteger("userAgeEnum");
            userHDCPEnum = (UserHDCPGroup)json.GetInteger("userHDCPEnum");
            userHeightEnum = (UserHeightGroup)json.GetInteger("userHeightEnum");
            userWeightEnum = (UserWeightGroup)json.GetInteger("userWeightEnum");
            userAge = json.GetString("userAge");
            userHDCP = json.GetString("userHDCP");
            userHeight = json.GetString("userHeight");
        }
    }
}
