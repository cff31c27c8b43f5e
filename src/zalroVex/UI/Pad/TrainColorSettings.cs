/*
 * Holds shared Color values for disabled pad elements in a light and a dark variant, plus sign
 * colors for rotation and tilt states. Each channel is an 8-bit value divided by 255f to fit
 * Unity's 0–1 range, e.g. 153/255f ≈ 0.6.
 */
namespace zalroVex.UI.Pad
{
    using UnityEngine;

    /// <summary>
    /// Fields are public static and not readonly, so any code can reassign one and change it for
    /// every later reader.
    /// </summary>
    public class TrainColorSettings
    {
        //DisableTextColor #999999
        //DisableBgGrayColor #E4E4E4
        //DisableOutlineColor #AFAFAF
        public static Color lightDisableTextColor = new Color(153 / 255f, 153 / 255f, 153 / 255f);
        public static Color lightDisableBgGrayColor = new Color(228 / 255f, 228 / 255f, 228 / 255f);
        /// <summary>
        /// The three-argument Color constructor leaves alpha at 1, so these disabled colors are
        /// opaque.
        /// </summary>
        public static Color lightDisableOutlineColor = new Color(175 / 255f, 175 / 255f, 175 / 255f);

        /// <summary>
        /// In the dark variant, text and outline share the same RGB (41, 84, 90), so the two look
        /// identical.
        /// </summary>
        public static Color darkDisableTextColor = new Color(41 / 255f, 84 / 255f, 90 / 255f);
        public static Color darkDisableBgGrayColor = new Color(32 / 255f, 42 / 255f, 53 / 255f);
        public static Color darkDisableOutlineColor = new Color(41 / 255f, 84 / 255f, 90 / 255f);

        public static Color lightDisableArrowBg = new Color(217 / 255f, 217 / 255f, 217 / 255f);
        public static Color darkDisableArrowBg = new Color(35 / 255f, 45 / 255f, 57 / 255f);


        //金色 转体
        public static Color rotationOpenSignColor = new Color(238 / 255f, 201 / 255f, 0 / 255f,1f);
        //绿色 转体
        public static Color rotationCloseSignColor = new Color(0 / 255f, 204 / 255f, 0 / 255f, 1f);


        //绿色 公转
        public static Color tiltForwardSignColor = new Color(0 / 255f, 204 / 255f, 0 / 255f,1f);
        //金色 公转
        public static Color tiltBackSignColor = new Color(238 / 255f, 201 / 255f, 0 / 255f, 1f);



        //绿色 自转
        public static Color tiltAwaySignColor = new Color(0 / 255f, 204 / 255f, 0 / 255f, 1f);
        //金色 自转
        public static Color tiltTowardSignColor = new Color(238 / 255f, 201 / 255f, 0 / 255f, 1f);
    }
}
