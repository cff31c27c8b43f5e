using System.Collections.Generic;
using System.Linq;
using Client.MiniJson.Extension;
using Client.Utils;
using UnityEngine;

namespace zalroVex.Data
{
    /// <summary>
    /// One frame of a swing: a SkeletonData per SkeletonType value (index = (int)type, the club
    /// last at 21) and the mass centre. frameIndex and offsetIndex place it among the sensor frames
    /// and the frames inserted between them; totalIndex is its place in a loaded swing and is not
    /// stored.
    /// </summary>
    public class HitData : Json_BasicInfo
    {
        public SkeletonData[] skeletonsData;
        public Vector3 massCenter;
        public int frameIndex;
        public int offsetIndex;
        public int totalIndex;
        public float time;

        public HitData()
        {
            skeletonsData = new SkeletonData[System.Enum.GetValues(typeof(SkeletonType)).Length];
            for (int i = 0; i < skeletonsData.Length; i++)
            {
                skeletonsData[i] = new SkeletonData();
                skeletonsData[i].type = (SkeletonType)i;
            }
        }

        public HitData(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        /// <summary>
        /// A deep copy: the skeletons are copied too, so changing the copy leaves this frame as it
        /// was.
        /// </summary>
        public HitData clone()
        {
            HitData data = new HitData(Serialize(ClientConfig.DataVersionCode), ClientConfig.DataVersionCode);
            data.totalIndex = totalIndex;
            return data;
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Set("skeletonsData", skeletonsData.Select(s => s.Serialize(vercode)).ToList());
            json.SetVector3("massCenter", massCenter);
            json.SetInteger("frameIndex", frameIndex);
            json.SetInteger("offsetIndex", offsetIndex);
            json.SetFloat("time", time);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            skeletonsData = json.Get<List<object>>("skeletonsData").Select(o => new SkeletonData(o as Dictionary<string, object>, vercode)).ToArray();
            massCenter = json.GetVector3("massCenter");
            frameIndex = json.GetInteger("frameIndex");
            offsetIndex = json.GetInteger("offsetIndex");
            time = json.GetFloat("time");
        }
    }

    /// <summary>
    /// One bone in one frame: position, rotation as Euler angles in degrees, the bone end's speed,
    /// and the sensor's acceleration and angular speed.
    /// </summary>
    public class SkeletonData : Json_BasicInfo
    {
        public SkeletonType type;
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 speed;
        public Vector3 accSpeed;
        public Vector3 angleSpeed;

        public SkeletonData()
        {
        }

        public SkeletonData(Dictionary<string, object> json, int vercode)
        {
            Deserialize(json, vercode);
        }

        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.SetInteger("type", (int)type);
            json.SetVector3("position", position);
            json.SetVector3("rotation", rotation);
            json.SetVector3("speed", speed);
            json.SetVector3("accSpeed", accSpeed);
            json.SetVector3("angleSpeed", angleSpeed);
            return json;
        }

        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            type = (SkeletonType)json.GetInteger("type");
            position = json.GetVector3("position");
            rotation = json.GetVector3("rotation");
            speed = json.GetVector3("speed");
            accSpeed = json.GetVector3("accSpeed");
            angleSpeed = json.GetVector3("angleSpeed");
        }
    }
}
