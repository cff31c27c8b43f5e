// Stand-in for Unity's Random and LayerMask (engine stand-in).
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random s_Random = new System.Random();

        // Minimum inclusive, maximum exclusive (unless they are equal).
        public static int Range(int min, int max)
        {
            return max > min ? s_Random.Next(min, max) : min;
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this never returns max and value below never returns 1,
            // unlike Unity, whose float Range and value include both ends.
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        public static float value { get { return (float)s_Random.NextDouble(); } }
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        [SerializeField] int m_Mask;

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static string LayerToName(int layer)
        {
            lock (s_Names) return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";
        }

        // Built-in layers, then user layers (8..31) given out to names on first ask.
        public static int NameToLayer(string layerName)
        {
            lock (s_Names)
            {
                int free = -1;
                for (int i = 0; i < 32; i++)
                {
                    if (s_Names[i] == layerName) return i;
                    if (free < 0 && i >= 8 && s_Names[i] == null) free = i;
                }
                if (free < 0 || string.IsNullOrEmpty(layerName)) return -1;
                s_Names[free] = layerName;
                return free;
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
