/*
 * Holds a bag of ClubInfo entries with an id, a name, a sync version and a selected club, and
 * converts all of it to and from a JSON-style dictionary. The selection is stored as currentClubId
 * plus currentClubType. Lookups match currentClubId against each club's uid, and the name getters
 * turn the matched club's name into display text. CreateDefaultClubs refills the list from the
 * club table, and DeleteUnengagedClubs trims it down to the selected club. Most lookups expect
 * clubs to be non-null, which the parameterless constructor provides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Language;
using Client.MiniJson.Extension;

namespace zalroVex.Data
{
    [Serializable]
    public class BagInfo : Json_BasicInfo
    {
        public SyncVersion syncVersion;
        public string uid = "default";
        private string name = string.Empty;
        public string currentClubId = string.Empty;

        /// <summary>
        /// setCurrentClubByClubNum does not keep this in step with currentClubId; only
        /// setCurrentClubByName and Deserialize write it.
        /// </summary>
        public int currentClubType;
        public List<ClubInfo> clubs;

        public BagInfo(Dictionary<string, object> json, int vercode)
            : base()
        {
            // A null json returns at once, leaving uid as "default" and syncVersion and clubs
            // null; Serialize and the club lookups need those set.
            Deserialize(json, vercode);
        }

        public BagInfo()
            : base()
        {
            this.syncVersion = new SyncVersion();
            uid = Utls.Utils.GenerateId();
            clubs = new List<ClubInfo>();
        }

        /// <summary>
        /// 球杆名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Writes the same keys that Deserialize reads, with syncVersion and each club nested as
        /// their own dictionaries.
        /// </summary>
        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Set("syncVersion", syncVersion.Serialize(vercode));
            json.SetString("uid", uid);
            json.SetString("name", name);
            json.SetString("currentClubId", currentClubId);
            var list_club = clubs.Select(c => { return c.Serialize(vercode); }).ToList();
            json.Set("clubs", list_club);
            json.SetInteger("currentClubType", currentClubType);

            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            if (json == null)
            {
                return;
            }
            // Every field is overwritten, so a key absent from json gives whatever the Get helpers
            // return for it instead of the old value.
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);
            uid = json.GetString("uid");
            name = json.GetString("name");
            currentClubId = json.GetString("currentClubId");

            var list_club = json.Get<List<object>>("clubs");
            clubs = list_club.Select(o => { return new ClubInfo(o as Dictionary<string, object>, vercode); }).ToList();
            currentClubType = json.GetInteger("currentClubType");
        }

        /// <summary>
        /// 获取当前球杆信息
        /// </summary>
        /// <returns></returns>
        public ClubInfo GetCurrentClub()
        {
            if (!string.IsNullOrEmpty(currentClubId) && clubs != null)
            {
                for (int i = 0; i < clubs.Count; i++)
                {
                    if (clubs[i].uid.Equals(currentClubId))
                    {
                        return clubs[i];
                    }
                }
            }
            // With no id or no match this falls back to the thirteenth club, so the list must hold
            // at least 13 entries or this throws ArgumentOutOfRangeException. A null list fails
            // here as well.
            return clubs[12];
        }
        /// <summary>
        /// 获取当前球杆信息
        /// </summary>
        /// <returns></returns>
        public ClubInfo GetRealCurrentClub()
        {
            if (!string.IsNullOrEmpty(currentClubId) && clubs != null)
            {
                for (int i = 0; i < clubs.Count; i++)
                {
                    if (clubs[i].uid.Equals(currentClubId))
                    {
                        return clubs[i];
                    }
                }
            }
            // Unlike GetCurrentClub, there is no fallback: callers get null when nothing is
            // selected or the id matches no club.
            return null;
        }

        /// <summary>
        /// 是否 「球包」 中存在该id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// 获取ID
        public ClubInfo GetClubByID(string id)
        {
            // Returns the first club whose uid equals id; string == compares by value, ordinally.
            foreach (ClubInfo club in clubs)
            {
                if (club.uid == id)
                {
                    return club;
                }
            }

            return null;
        }

        public void setCurrentClubByName(string name)
        {
            // The loop does not stop at a match, so with duplicate names the last one wins; no
            // match leaves both fields unchanged.
            foreach (var item in clubs)
            {
                if (name == item.Name)
                {
                    this.currentClubId = item.uid;
                    this.currentClubType = item.clubNum;
                }
            }
        }

        public int GetCurrentClubNum()
        {
            // An empty id, or an id that matches no club, returns -1.
            if (this.currentClubId == string.Empty)
            {
                return -1;
            }
            ClubInfo club = this.GetClubByID(this.currentClubId);
            return club == null ? -1 : club.clubNum;
        }

        // 设置当前球杆的ID
        public void setCurrentClubByClubNum(int Num)
        {
            // The last matching club wins; currentClubType stays as it was, and no match changes
            // nothing.
            foreach (var item in clubs)
            {
                if (Num == item.clubNum)
                {
                    this.currentClubId = item.uid;
                }
            }
        }

        // 获取翻译后的球杆名
        private string getCurrentLanguage_ClubName(string _name)
        {
            string newName = string.Empty;
            // Names must match exactly, including case and spacing; for example, "7 Iron" gives
            // the key PopWnd.SelectClub.7Iron. An unlisted name leaves newName empty, so the key
            // ends at the dot.
            if (_name == ("Driver"))
                newName = "1Wood";
            else if (_name == ("3 Wood"))
                newName = "3Wood";
            else if (_name == ("HyBrid"))
                newName = "1HyBrid";
            else if (_name == ("3 Iron"))
                newName = "3Iron";
            else if (_name == ("4 Iron"))
                newName = "4Iron";
            else if (_name == ("5 Iron"))
                newName = "5Iron";
            else if (_name == ("6 Iron"))
                newName = "6Iron";
            else if (_name == ("7 Iron"))
                newName = "7Iron";
            else if (_name == ("8 Iron"))
                newName = "8Iron";
            else if (_name == ("9 Iron"))
                newName = "9Iron";
            else if (_name == ("PW"))
                newName = "1Wedge";
            else if (_name == ("SW"))
                newName = "2Wedge";

            return LocalLanguage.instance.GetValue("PopWnd.SelectClub." + newName, "Error Language!");
        }
        /// <summary>
        /// 获取球杆名称
        /// </summary>
        /// <returns></returns>
        public string GetCurrentClubName()
        {
            // No selection or an id that matches no club gives an empty string rather than a
            // lookup with an empty name.
            if (this.currentClubId == string.Empty)
            {
                return string.Empty;
            }
            ClubInfo club = this.GetClubByID(this.currentClubId);
            return club == null ? string.Empty : this.getCurrentLanguage_ClubName(club.ClubName);
        }

        /// <summary>
        /// 获取球杆名称 (英文)
        /// </summary>
        /// <returns></returns>
        public string GetCurrentClubNameEn()
        {
            if (this.currentClubId == string.Empty)
            {
                return string.Empty;
            }
            ClubInfo club = this.GetClubByID(this.currentClubId);
            return club == null ? string.Empty : club.ClubName;
        }

        /// <summary>
        /// 通过类型和型号来查询球杆
        /// </summary>
        /// <param name="type">球杆类型</param>
        /// <param name="number">球杆型号</param> 
        /// <returns></returns>
        public ClubInfo GetClubByTypeNumber(EnumClub type, string number)
        {
            // Both type and number must match and the first such club wins; because of
            // number.Equals, a null number argument throws NullReferenceException.
            foreach (ClubInfo club in clubs)
            {
                if (club.type == type && number.Equals(club.number))
                {
                    return club;
                }
            }
            return null;
        }

        /// <summary>
        /// 删除球杆
        /// </summary>
        public void RemoveClub(ClubInfo info)
        {
            if (info != null)
            {
                clubs.Remove(info);
            }
        }

        /// <summary>
        /// 设置为默认球包
        /// </summary>
        public void CreateDefaultClubs()
        {
            // clubsList is the same object as clubs, so the existing list is cleared and refilled
            // in place rather than replaced.
            List<ClubInfo> clubsList = clubs;
            clubsList.Clear();

            MT_Table_Club _TableClub = Client.TableConversion.TableManager.Instance.TableClub;

            // Adds one ClubInfo per non-null table row, in the table's enumeration order.
            // currentClubId is not touched, so it may no longer match any club, and GetCurrentClub
            // then falls back to index 12.
            foreach (KeyValuePair<int, MT_Data_Club> item in _TableClub.Datas())
            {
                int key = item.Key;
                MT_Data_Club club = item.Value;

                if (null == club)
                {
                    continue;
                }

                ClubInfo newClub = new ClubInfo(club);
                clubsList.Add(newClub);
            }
        }

        /// <summary>
        /// 删除未使用的球杆数据
        /// </summary>
        public void DeleteUnengagedClubs()
        {
            // The ids are copied first because removing from clubs while enumerating it would
            // throw InvalidOperationException.
            List<string> ids = clubs.Select(o => o.uid).ToList();
            foreach (string id in ids)
            {
                // Only clubs whose uid equals currentClubId survive; with an empty currentClubId,
                // every club with a non-empty uid is removed.
                if (id.Equals(currentClubId))
                {
                    continue;
                }
                else
                {
                    ClubInfo club = this.GetClubByID(id);
                    if (club != null)
                    {
                        this.RemoveClub(club);
                    }
                }
            }
        }
    }
}
