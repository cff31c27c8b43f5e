/*
 * Holds one shot's twelve readings as FlightScopeDataItem objects, each with a display title, a
 * float value, a unit text and a value kind. The getData overloads fill the items from
 * FlightScopeResultData or TrackManData by parsing their string fields, and they set titles and
 * value kinds for each device. Serialize and Deserialize store radarType and the items as nested
 * dictionaries under fixed keys. getChildList returns the items in a fixed order, and the
 * shot-shape text is carried in Trajectory.unitStr instead of its value.
 */
using Client.MiniJson.Extension;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace zalroVex.Data
{
    public class RadarRealData : Json_BasicInfo
    {
        /// <summary>
        /// The parameterless and FlightScopeResultData constructors set this to the local clock
        /// text. Serialize does not write it, so an instance rebuilt from a dictionary keeps the
        /// empty default.
        /// </summary>
        public string time = string.Empty;
        #region    Child

        public FlightScopeDataItem ClubSpeed;
        public FlightScopeDataItem Carry;
        public FlightScopeDataItem Smash;
        public FlightScopeDataItem Path;
        public FlightScopeDataItem FaceToPath;
        public FlightScopeDataItem Trajectory;
        public FlightScopeDataItem BallSpeed;
        public FlightScopeDataItem VerticalLaunch;
        public FlightScopeDataItem HorizontalLaunch;
        public FlightScopeDataItem AttackAngle;
        public FlightScopeDataItem VerticalSwingPanel;
        public FlightScopeDataItem HoizontalSwingPanel;
        #endregion
        public bool isRealGetData;
        public RadarType radarType;

        /// <summary>
        /// Builds items with default titles and units, all of kind RadarDataValueType.Speed; the
        /// getData overloads later set each item's own kind.
        /// </summary>
        public RadarRealData() : base()
        {
            this.time = DateTime.Now.ToString();
            ClubSpeed = new FlightScopeDataItem("Club Head Speed", 0, "mph", RadarDataValueType.Speed);
            Carry = new FlightScopeDataItem("Carry", 0, "m", RadarDataValueType.Speed);
            Smash = new FlightScopeDataItem("Smash", 0, string.Empty, RadarDataValueType.Speed);
            Path = new FlightScopeDataItem("Club Path", 0, "deg", RadarDataValueType.Speed);
            FaceToPath = new FlightScopeDataItem("Face to Path", 0, "deg", RadarDataValueType.Speed);
            Trajectory = new FlightScopeDataItem("Trajectory", 0, string.Empty, RadarDataValueType.Speed);
            BallSpeed = new FlightScopeDataItem("Ball Speed", 0, "mph", RadarDataValueType.Speed);
            AttackAngle = new FlightScopeDataItem("AoA", 0, "deg", RadarDataValueType.Speed);
            VerticalLaunch = new FlightScopeDataItem("Vertical Launch", 0, "deg", RadarDataValueType.Speed);
            HorizontalLaunch = new FlightScopeDataItem("Horizontal Launch", 0, "deg", RadarDataValueType.Speed);
            VerticalSwingPanel = new FlightScopeDataItem("VSP", 0, "deg", RadarDataValueType.Speed);
            HoizontalSwingPanel = new FlightScopeDataItem("HSP", 0, "deg", RadarDataValueType.Speed);
        }
        /// <summary>
        /// Creates blank items with empty titles and units; they get titles, values and kinds from
        /// a later getData call.
        /// </summary>
        public RadarRealData(FlightScopeResultData info) : base()
        {
            time = DateTime.Now.ToString();
            ClubSpeed = new FlightScopeDataItem();
            Carry = new FlightScopeDataItem();
            Smash = new FlightScopeDataItem();
            Path = new FlightScopeDataItem();
            FaceToPath = new FlightScopeDataItem();
            Trajectory = new FlightScopeDataItem();
            BallSpeed = new FlightScopeDataItem();
            VerticalLaunch = new FlightScopeDataItem();
            HorizontalLaunch = new FlightScopeDataItem();
            AttackAngle = new FlightScopeDataItem();
            VerticalSwingPanel = new FlightScopeDataItem();
            HoizontalSwingPanel = new FlightScopeDataItem();
        }

        /// <summary>
        /// Reads back the keys Serialize writes; time and isRealGetData are not among them, so they
        /// stay at their defaults.
        /// </summary>
        public RadarRealData(Dictionary<string, object> json, int vercode) : base()
        {

            this.Deserialize(json, vercode);
        }


        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {

            // These keys, including HoizontalSwingPanel as spelled, must match the ones in
            // Serialize exactly; renaming one loses that reading from data saved earlier.
            radarType = (RadarType)json.GetInteger("radarType");
            ClubSpeed = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("ClubSpeed"), vercode);
            Carry = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("Carry"), vercode);
            Smash = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("Smash"), vercode);
            Path = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("Path"), vercode);
            FaceToPath = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("FaceToPath"), vercode);
            AttackAngle = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("AttackAngle"), vercode);
            BallSpeed = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("BallSpeed"), vercode);
            VerticalLaunch = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("VerticalLaunch"), vercode);
            HorizontalLaunch = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("HorizontalLaunch"), vercode);
            Trajectory = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("Trajectory"), vercode);
            VerticalSwingPanel = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("VerticalSwingPanel"), vercode);
            HoizontalSwingPanel = new FlightScopeDataItem(json.Get<Dictionary<string, object>>("HoizontalSwingPanel"), vercode);

        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // The radar type is stored as its integer value, so changing the numeric values of
            // RadarType changes what saved data decodes to.
            dictionary.SetInteger("radarType", (int)radarType);
            dictionary.Set("ClubSpeed", ClubSpeed.Serialize(vercode));
            dictionary.Set("Carry", Carry.Serialize(vercode));
            dictionary.Set("Smash", Smash.Serialize(vercode));
            dictionary.Set("Path", Path.Serialize(vercode));
            dictionary.Set("FaceToPath", FaceToPath.Serialize(vercode));
            dictionary.Set("AttackAngle", AttackAngle.Serialize(vercode));
            dictionary.Set("BallSpeed", BallSpeed.Serialize(vercode));
            dictionary.Set("VerticalLaunch", VerticalLaunch.Serialize(vercode));
            dictionary.Set("HorizontalLaunch", HorizontalLaunch.Serialize(vercode));
            dictionary.Set("Trajectory", Trajectory.Serialize(vercode));
            dictionary.Set("VerticalSwingPanel", VerticalSwingPanel.Serialize(vercode));
            dictionary.Set("HoizontalSwingPanel", HoizontalSwingPanel.Serialize(vercode));
            return dictionary;
        }

        /// <summary>
        /// 传雷达数据
        /// </summary>
        public void getData(FlightScopeResultData info)
        {
            // The titles are overwritten on every call, so the FlightScope names replace whatever
            // the constructor or a TrackMan load put there.
            ClubSpeed.title = "Clubhead Speed";
            Carry.title = "Carry";
            Smash.title = "Smash";
            Path.title = "Club Path";
            FaceToPath.title = "Face to Path";
            Trajectory.title = "Trajectory";
            BallSpeed.title = "Ball Speed";
            AttackAngle.title = "AOA";
            VerticalLaunch.title = "Vertical Launch";
            HorizontalLaunch.title = "Horizontal Launch";
            VerticalSwingPanel.title = "VSP";
            HoizontalSwingPanel.title = "HSP";

            if (info.flightScopeDataStateType == FlightScopeDataStateType.Calculate)
            {
            }
            // The radars write a '.' decimal point, whatever the machine's culture (ToFloat). It
            // throws on text that is not a number, leaving the items before it already updated.
            ClubSpeed.value = info.ClubHeadSpeed.ToFloat();
            Carry.value = info.Cary.ToFloat();
            Smash.value = info.Smash.ToFloat();
            Path.value = info.ClubPath.ToFloat();
            FaceToPath.value = info.FaceToPath.ToFloat();
            // Trajectory is text, not a number, so it goes into unitStr. It is the
            // RightHandedClassification element as read, and it is empty after the
            // FlightScopeResultData constructor or Reset.
            Trajectory.unitStr = info.Trajectory;
            BallSpeed.value = info.BallSpeed.ToFloat();
            VerticalLaunch.value = info.VerticalLaunch.ToFloat();
            HorizontalLaunch.value = info.HorizontalLaunch.ToFloat();
            AttackAngle.value = info.AoA.ToFloat();
            VerticalSwingPanel.value = info.VerticalSwingPanel.ToFloat();
            HoizontalSwingPanel.value = info.HorizontalSwingPanel.ToFloat();
            // The value kinds are set after the values on each call, replacing the Speed kind that
            // the default constructor gives every item.
            ClubSpeed.radarDataValueType = RadarDataValueType.Speed;
            Carry.radarDataValueType = RadarDataValueType.Length;
            Smash.radarDataValueType = RadarDataValueType.Ratio;
            Path.radarDataValueType = RadarDataValueType.Angle;
            FaceToPath.radarDataValueType = RadarDataValueType.Angle;
            Trajectory.radarDataValueType = RadarDataValueType.Text;
            BallSpeed.radarDataValueType = RadarDataValueType.Speed;
            VerticalLaunch.radarDataValueType = RadarDataValueType.Angle;
            HorizontalLaunch.radarDataValueType = RadarDataValueType.Angle;
            AttackAngle.radarDataValueType = RadarDataValueType.Angle;
            VerticalSwingPanel.radarDataValueType = RadarDataValueType.Angle;
            HoizontalSwingPanel.radarDataValueType = RadarDataValueType.Angle;
        }

        /// <summary>
        /// Uses the same mapping for TrackMan data, with its own titles. FaceToPath and Trajectory
        /// hold what the last TrackManData.refresh computed; for an XML-built object that has not
        /// been refreshed, they are "0.0" and "Unknown". Readings missing from the XML arrive here
        /// as 0.
        /// </summary>
        public void getData(TrackManData info)
        {
            ClubSpeed.title = "Club Speed";
            Carry.title = "Carry";
            Smash.title = "Smash";
            Path.title = "Club Path";
            FaceToPath.title = "Face to Path";
            Trajectory.title = "Trajectory";
            BallSpeed.title = "Ball Speed";
            AttackAngle.title = "AOA";
            VerticalLaunch.title = "Launch Angle";
            HorizontalLaunch.title = "Launch Direction";
            VerticalSwingPanel.title = "Swing Plane";
            HoizontalSwingPanel.title = "Swing Direction";

            ClubSpeed.value = info.ClubHeadSpeed.ToFloat();
            Carry.value = info.Carry.ToFloat();
            Smash.value = info.Smash.ToFloat();
            Path.value = info.ClubPath.ToFloat();
            FaceToPath.value = info.FaceToPath.ToFloat();
            // Trajectory is already display text here, such as "Pull Draw", because refresh
            // replaced the underscores of the enum name.
            Trajectory.unitStr = info.Trajectory;
            BallSpeed.value = info.BallSpeed.ToFloat();
            VerticalLaunch.value = info.VerticalLaunch.ToFloat();
            HorizontalLaunch.value = info.HorizontalLaunch.ToFloat();
            AttackAngle.value = info.AoA.ToFloat();
            VerticalSwingPanel.value = info.VerticalSwingPanel.ToFloat();
            HoizontalSwingPanel.value = info.HorizontalSwingPanel.ToFloat();
            ClubSpeed.radarDataValueType = RadarDataValueType.Speed;
            Carry.radarDataValueType = RadarDataValueType.Length;
            Smash.radarDataValueType = RadarDataValueType.Ratio;
            Path.radarDataValueType = RadarDataValueType.Angle;
            FaceToPath.radarDataValueType = RadarDataValueType.Angle;
            Trajectory.radarDataValueType = RadarDataValueType.Text;
            BallSpeed.radarDataValueType = RadarDataValueType.Speed;
            VerticalLaunch.radarDataValueType = RadarDataValueType.Angle;
            HorizontalLaunch.radarDataValueType = RadarDataValueType.Angle;
            AttackAngle.radarDataValueType = RadarDataValueType.Angle;
            VerticalSwingPanel.radarDataValueType = RadarDataValueType.Angle;
            HoizontalSwingPanel.radarDataValueType = RadarDataValueType.Angle;
        }

        /// <summary>
        /// Returns the item instances themselves, in a fixed order with AttackAngle before
        /// VerticalLaunch, so changing an item through the array changes this object.
        /// </summary>
        public FlightScopeDataItem[] getChildList()
        {
            FlightScopeDataItem[] result = new FlightScopeDataItem[] {
                ClubSpeed,
                Carry,
                Smash,
                Path,
                FaceToPath,
                Trajectory,
                BallSpeed,
                AttackAngle,
                VerticalLaunch,
                HorizontalLaunch,
                VerticalSwingPanel,
                HoizontalSwingPanel
            };
            return result;
        }



        /// <summary>
        /// Writes one number into all twelve values, so getData(0) zeroes every reading. Titles,
        /// units and kinds are untouched, and Trajectory.value is set even though its text lives in
        /// unitStr.
        /// </summary>
        public void getData(float value)
        {
            ClubSpeed.value = value;
            Carry.value = value;
            Smash.value = value;
            Path.value = value;
            FaceToPath.value = value;
            AttackAngle.value = value;
            BallSpeed.value = value;
            VerticalLaunch.value = value;
            HorizontalLaunch.value = value;
            Trajectory.value = value;
            VerticalSwingPanel.value = value;
            HoizontalSwingPanel.value = value;
        }
    }

    /// <summary>
    /// Holds one displayable reading: title, numeric value, unit text and value kind. For
    /// Trajectory, the unit text holds the shot-shape name.
    /// </summary>
    public class FlightScopeDataItem : Json_BasicInfo
    {
        public string title = string.Empty;
        public float value;
        public string unitStr = string.Empty;
        public RadarDataValueType radarDataValueType;
        public FlightScopeDataItem()
        {
        }
        public FlightScopeDataItem(string title, float value, string unitStr, RadarDataValueType type)
        {
            this.title = title;
            this.value = value;
            this.unitStr = unitStr;
            this.radarDataValueType = type;
        }
        public FlightScopeDataItem(Dictionary<string, object> json, int vercode)
        {
            this.Deserialize(json, vercode);
        }

        /// <summary>
        /// Writes the four fields under their own names, with the value kind as an integer;
        /// Deserialize reads back the same four keys.
        /// </summary>
        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.SetString("title", this.title);
            dictionary.SetFloat("value", this.value);
            dictionary.SetString("unitStr", this.unitStr);
            dictionary.SetInteger("radarDataValueType", (int)this.radarDataValueType);
            return dictionary;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {

            title = json.GetString("title");
            value = json.GetFloat("value");
            unitStr = json.GetString("unitStr");
            radarDataValueType = (RadarDataValueType)json.GetInteger("radarDataValueType");

        }
    }
}
