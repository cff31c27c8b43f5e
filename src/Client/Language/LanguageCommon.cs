/*
 * Static helpers that turn club, flex, shaft, unit and language enums into display text and back,
 * all through the LocalLanguage singleton. Forward lookups either read localized strings from the
 * language table by "Common.*" or "Language.*" keys or return fixed codes. Reverse lookups compare
 * the given text against what the forward side produces now, so they only recognise text in the
 * current language. The checks run in a fixed order and the first match wins. Text that matches
 * nothing falls back to a default member instead of failing.
 */
using System;
using UnityEngine;
using zalroVex;
using Client.Utils;
using Client.TableConversion;

namespace Client.Language
{
    public class LanguageCommon
    {
        /// <summary>
        /// 获得valye值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
		public static string GetValue(string key, string defaultValue = "Error Language!")
        {
            // Passes through to LocalLanguage.GetValue, so an unknown key or an unhandled current
            // language yields defaultValue.
            return LocalLanguage.instance.GetValue(key, defaultValue);
        }
        /// <summary>
        /// 获取提示语句
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static  string getStringMessage(int key)
        {
            // Looks the numeric id up in the StringMessage table rather than in the keyed language
            // table used by GetValue.
            return LocalLanguage.instance.getStringMessage(key);
        }
        /// <summary>
        /// 获得语言的名称
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        public static string getLanugeTextByEnum(EnumLanguage _value)
        {
            // Each language name is itself localized, so with Japanese selected the English entry
            // shows the Japanese text stored under "Language.English". Any other enum value gives
            // an empty string.
            switch (_value)
            {
                case EnumLanguage.English:                    
                    return LocalLanguage.instance.GetValue("Language.English", "Error Language!");
                case EnumLanguage.Japanese:                 
                    return LocalLanguage.instance.GetValue("Language.Japanese", "Error Language!");                  
                case EnumLanguage.Chinese:                    
                    return LocalLanguage.instance.GetValue("Language.Chinese", "Error Language!");
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// 获得杆子的名称
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
         public static string getClubTextByEnum(EnumClub _value)
        {
            // Club names are fixed codes and are not localized. A value outside these cases
            // returns an empty string.
            switch (_value)
            {
                case EnumClub.Wood:
                    return "Wood";

                case EnumClub.Iron:
                    return "Iron";

                case EnumClub.PW:
                    return "PW";

                case EnumClub.UW:
                    return "UW";

                case EnumClub.SW:
                    return "SW";
                case EnumClub.LW:
                    return "LW";
                case EnumClub.Wedge:
                    return "Wedge";
                case EnumClub.Hybrid:
                    return "Hybrid";
                default:
                    break;
            }
            return string.Empty;
        }


         /// <summary>
         /// 根据本地化的文字获得EnumClub
         /// </summary>
         /// <param name="text"></param>
         /// <returns></returns>
         public static EnumClub getEnumClubByText(string text)
         {
             // Matching uses the localized "Common.*" strings, not the fixed codes from
             // getClubTextByEnum. Equals is an exact, case-sensitive comparison. If a "Common.*"
             // key is absent, its lookup returns "Error Language!", so that text would map to the
             // first absent key's club.
             if (LocalLanguage.instance.GetValue("Common.Wood", "Error Language!").Equals(text))
             {
                 return EnumClub.Wood;
             }
             if (LocalLanguage.instance.GetValue("Common.Iron", "Error Language!").Equals(text))
             {
                 return EnumClub.Iron;
             }
             if (LocalLanguage.instance.GetValue("Common.PW", "Error Language!").Equals(text))
             {
                 return EnumClub.PW;
             }
             if (LocalLanguage.instance.GetValue("Common.UW", "Error Language!").Equals(text))
             {
                 return EnumClub.UW;
             }
             if (LocalLanguage.instance.GetValue("Common.SW", "Error Language!").Equals(text))
             {
                 return EnumClub.SW;
             }
             if (LocalLanguage.instance.GetValue("Common.LW", "Error Language!").Equals(text))
             {
                 return EnumClub.LW;
             }
             // Wedge and Hybrid have no "Common.*" lookup here; they match only the fixed English
             // names "Wedge" and "Hybrid".
             if (getClubTextByEnum(EnumClub.Wedge).Equals(text))
             {
                 return EnumClub.Wedge;
             }
             if (getClubTextByEnum(EnumClub.Hybrid).Equals(text))
             {
                 return EnumClub.Hybrid;
             }
             // Unmatched text becomes Wood, so callers cannot tell unknown input from a real Wood
             // selection.
             return EnumClub.Wood;
         }
        /// <summary>
         /// 这里是通获得简称类型
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
         public static string getFlexAcronymTextByEnum(EnumFlex state)
         {
             // Returns the short flex code, which is one letter except for Japanclubs ("SR").
             // Values not listed return an empty string.
             switch (state)
             {
                 case zalroVex.EnumFlex.Stiff:
                     return "S";
                 case zalroVex.EnumFlex.ExtraStiff:
                     return "X";
                 case zalroVex.EnumFlex.Senior:
                     return "A";
                 case zalroVex.EnumFlex.Regular:
                     return "R";
                 case EnumFlex.Ladies:
                     return "L";
                 case EnumFlex.Japanclubs:  
                     return "SR";
             }
             return string.Empty;
         }


         /// <summary>
         /// 根据本地化的文字获得EnumFlex
         /// </summary>
         /// <param name="text"></param>
         /// <returns></returns>
             public static zalroVex.EnumFlex getEnumByFlexAcronymText(string text)
             {
                 // Each check is built from getFlexAcronymTextByEnum, so both directions share one
                 // code table. For example, "X" maps to ExtraStiff, while lowercase "x" matches
                 // nothing and falls through to Stiff.
                 if (getFlexAcronymTextByEnum(zalroVex.EnumFlex.Stiff).Equals(text))
                 {
                     return zalroVex.EnumFlex.Stiff;
                 }
                 if (getFlexAcronymTextByEnum(zalroVex.EnumFlex.ExtraStiff).Equals(text))
                 {
                     return zalroVex.EnumFlex.ExtraStiff;
                 }
                 if (getFlexAcronymTextByEnum(zalroVex.EnumFlex.Senior).Equals(text))
                 {
                     return zalroVex.EnumFlex.Senior;
                 }
                 if (getFlexAcronymTextByEnum(zalroVex.EnumFlex.Regular).Equals(text))
                 {
                     return zalroVex.EnumFlex.Regular;
                 }
                 if (getFlexAcronymTextByEnum(zalroVex.EnumFlex.Ladies).Equals(text))
                 {
                     return zalroVex.EnumFlex.Ladies;
                 }
                 if (getFlexAcronymTextByEnum(zalroVex.EnumFlex.Japanclubs).Equals(text))
                 {
                     return zalroVex.EnumFlex.Japanclubs;
                 }
                 return zalroVex.EnumFlex.Stiff;
             }


        /// <summary>
        /// 这里是通获得类型
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static string getFlexTextByEnum(EnumFlex state)
        {
            // Full flex names come from "Common.Flex_*" keys in the current language;
            // getEnumFlexByText must use the same keys to round-trip.
            switch (state)
            {
                case EnumFlex.Stiff:
                    return LocalLanguage.instance.GetValue("Common.Flex_Stiff", "Error Language!");
                case EnumFlex.ExtraStiff:
                    return LocalLanguage.instance.GetValue("Common.Flex_ExtraStiff", "Error Language!");
                case EnumFlex.Senior:
                    return LocalLanguage.instance.GetValue("Common.Flex_Senior", "Error Language!");
                case EnumFlex.Regular:
                    return LocalLanguage.instance.GetValue("Common.Flex_Regular", "Error Language!");
                case EnumFlex.Ladies:
                    return LocalLanguage.instance.GetValue("Common.Flex_Ladies", "Error Language!");
                case EnumFlex.Japanclubs:
                    return LocalLanguage.instance.GetValue("Common.Flex_Japanclubs", "Error Language!");
            }
            return string.Empty;
        }

         /// <summary>
         /// 根据本地化的文字获得EnumFlex
         /// </summary>
         /// <param name="text"></param>
         /// <returns></returns>
             public static EnumFlex getEnumFlexByText(string text)
             {
                 // Inverse of getFlexTextByEnum using the same keys, tried in the same order; no
                 // match gives Stiff.
                 if (LocalLanguage.instance.GetValue("Common.Flex_Stiff", "Error Language!").Equals(text))
                 {
                     return EnumFlex.Stiff;
                 }
                 if (LocalLanguage.instance.GetValue("Common.Flex_ExtraStiff", "Error Language!").Equals(text))
                 {
                     return EnumFlex.ExtraStiff;
                 }
                 if (LocalLanguage.instance.GetValue("Common.Flex_Senior", "Error Language!").Equals(text))
                 {
                     return EnumFlex.Senior;
                 }
                 if (LocalLanguage.instance.GetValue("Common.Flex_Regular", "Error Language!").Equals(text))
                 {
                     return EnumFlex.Regular;
                 }
                 if (LocalLanguage.instance.GetValue("Common.Flex_Ladies", "Error Language!").Equals(text))
                 {
                     return EnumFlex.Ladies;
                 }
                 if (LocalLanguage.instance.GetValue("Common.Flex_Japanclubs", "Error Language!").Equals(text))
                 {
                     return EnumFlex.Japanclubs;
                 }
                 return EnumFlex.Stiff;
             }

        /// <summary>
        /// 根据EnumShaft获得string
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static string getShaftTextByEnum(EnumShaft state)
        {
            // Only two shaft kinds are handled; any other value gives an empty string.
            switch (state)
            {
                case EnumShaft.Graphite:
                    return LocalLanguage.instance.GetValue("Common.Graphite", "Error Language!");
                case EnumShaft.STEEL:
                    return LocalLanguage.instance.GetValue("Common.Steel", "Error Language!");
            }
            return string.Empty;
        }

        /// <summary>
        /// 将本地化的string转换成EnumShaft
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static EnumShaft getEnumShaftByText(string text)
        {
            // Compares against the current-language values of "Common.Graphite" and
            // "Common.Steel"; unmatched text falls back to Graphite.
            if (LocalLanguage.instance.GetValue("Common.Graphite", "Error Language!").Equals(text))
            {
                return EnumShaft.Graphite;
            }
            if (LocalLanguage.instance.GetValue("Common.Steel", "Error Language!").Equals(text))
            {
                return EnumShaft.STEEL;
            }
            return EnumShaft.Graphite;
        }


        /// <summary>
        /// true selects the imperial units label and false the metric one, both localized.
        /// </summary>
        public static string getUnitsStringByBool(bool isfalg)
        {
            if (isfalg)
            {
                return LocalLanguage.instance.GetValue("Common.ImperialUnits", "Error Language!");
            }
            return LocalLanguage.instance.GetValue("Common.MetricUnits", "Error Language!");
        }
    }
}
