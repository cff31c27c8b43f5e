/*
 * Stores a checkbox choice for each prompt in PlayerPrefs under the key "CheckBox" plus the prompt
 * id. Only type 1 is handled: writes of other types are dropped and reads of them return false.
 */
using UnityEngine;

namespace Client.Utils
{
    public class PlayerConfig
    {
        public static void addOperate(byte mType, int promptId, bool isChoose)
        {
            if (mType == 1)
            {
                PlayerPrefs.SetInt("CheckBox" + promptId, isChoose ? 1 : 0);
            }
        }

        public static bool getOperate(byte type, int promptId)
        {
            if (type == 1)
            {
                // GetInt returns 0 for a missing key, so a prompt that was never set reads false.
                int checkValue = PlayerPrefs.GetInt("CheckBox" + promptId);
                if (checkValue > 0)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
