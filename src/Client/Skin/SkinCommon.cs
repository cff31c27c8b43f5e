/*
 * Turns a skin key into a Unity Color by reading the current skin's four 0–255 channel values from
 * the SkinManager singleton and dividing each by 255.
 */
using System.Collections.Generic;
using UnityEngine;
using zalroVex;
using Client.Utils;
namespace Client.Skin
{
    public class SkinCommon
    {
        public static List<float> GetValue(string key)
        {
            return SkinManager.instance.GetValue(key);
        }

        public static Color GetColor(string key)
        {
            List<float> value = GetValue(key);
            // A missing key or a list whose length isn't 4 logs an error and yields Color.clear.
            // For example, [255,128,0,255] gives about (1, 0.502, 0, 1).
            if (value != null && value.Count == 4)
                return new Color(value[0] / 255.0f, value[1] / 255.0f, value[2] / 255.0f, value[3] / 255.0f);
            else
            {
                MonoSingleton<LogManager>.Instance.error("GetColor list  is null " + key);
                return Color.clear; 
            }
        }

    



    }
}
