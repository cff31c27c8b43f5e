/*
 * Two string constants that name PlayerPrefs keys.
 */
using System;

namespace Client.Utils
{
    [Serializable]
    public class PlayerPrefsConfig
    {
        public const string KEY_Model_TYPE = "ModelType";

        public const string KEY_WEAR_MODE = "Perfs_Wear_Mode";
    }
}
