/*
 * Holds the per-shot readings of two launch monitors as text. FlightScopeResultData is mapped from
 * FlightScopeResult XML through XmlSerializer attributes. TrackManData pulls nodes out of an
 * XmlDocument by relative path. Both keep every number as a string, and refresh computes the
 * derived values: face-to-path as face angle minus club path and, for TrackManData, a shot-shape
 * name from spin axis and launch direction. For a deserialized FlightScopeResultData, and for both
 * FaceToPath and Trajectory of an XML-built TrackManData, refresh is what computes those values,
 * so it has to run before RadarRealData.getData reads them. FlightScopeResultData.getData goes the
 * other way and writes RadarRealData values back as strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace zalroVex.Data
{
    /// <summary>
    /// Fs的数据
    /// </summary>
    [Serializable]
    [XmlRoot("FlightScopeResult")]
    public class FlightScopeResultData
    {
        /// <summary>
        /// This field has no XmlElement attribute, so XmlSerializer maps it under its own field
        /// name; Reset sets it to Reset.
        /// </summary>
        public FlightScopeDataStateType flightScopeDataStateType;
        /// <summary>
        /// Each XmlElement name below is the element read from the FlightScopeResult XML, and the
        /// C# names differ: Cary holds CarryDist and Trajectory holds RightHandedClassification.
        /// Renaming a field does not affect parsing, but changing an attribute string does.
        /// </summary>
        [XmlElement("ClubheadSpeed")]
        public string ClubHeadSpeed = "0.0";
        [XmlElement("CarryDist")]
        public string Cary = "0.0";
        [XmlElement("Smash")]
        public string Smash = "0.0";
        [XmlElement("ClubStrikeDir")]
        public string ClubPath = "0.0";
        [XmlElement("ClubFaceAngle")]
        public string FaceAngle = "0.0";
        /// <summary>
        /// FaceToPath has no XmlElement attribute, so it maps to an element of its own name; in the
        /// shown code it gets its value from refresh or from getData.
        /// </summary>
        public string FaceToPath = string.Empty;
        [XmlElement("RightHandedClassification")]
        public string Trajectory = "0.0";
        [XmlElement("LaunchSpeed")]
        public string BallSpeed = "0.0";
        [XmlElement("ClubStrikeDirVert")]
        public string AoA = "0.0";
        [XmlElement("LaunchElev")]
        public string VerticalLaunch = "0.0";
        [XmlElement("LaunchAzim")]
        public string HorizontalLaunch = "0.0";
        [XmlElement("SwingPlaneTilt")]
        public string VerticalSwingPanel = "0.0";
        [XmlElement("SwingPlaneRotation")]
        public string HorizontalSwingPanel = "0.0";

        /// <summary>
        /// Sets the readings to "0.0" again over the field initializers and clears Trajectory to an
        /// empty string, so a fresh object names no shot shape. XmlSerializer calls this
        /// parameterless constructor before it fills the mapped fields.
        /// </summary>
        public FlightScopeResultData()
        {
            ClubHeadSpeed = "0.0";
            Cary = "0.0";
            Smash = "0.0";
            ClubPath = "0.0";
            FaceToPath = "0.0";
            Trajectory = string.Empty;
            BallSpeed = "0.0";
            VerticalLaunch = "0.0";
            HorizontalLaunch = "0.0";
            AoA = "0.0";
            VerticalSwingPanel = "0.0";
            HorizontalSwingPanel = "0.0";
        }

        /// <summary>
        /// Computes FaceToPath as FaceAngle minus ClubPath and formats it with the invariant
        /// culture, so it always has a '.' decimal point; FaceAngle "2.5" and ClubPath "-1.0" give
        /// "3.5". If either parse throws, the catch stores "0.0".
        /// </summary>
        public void refresh()
        {
            try
            {
                FaceToPath = (FaceAngle.ToFloat() - ClubPath.ToFloat()).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                FaceToPath = "0.0";
            }
        }

        /// <summary>
        /// Puts the same placeholder text into every numeric reading, marks the state as Reset and
        /// empties Trajectory; for example, Reset("0.0") returns the readings to their constructor
        /// text. FaceAngle is left as it was.
        /// </summary>
        public void Reset(string str)
        {
            flightScopeDataStateType = FlightScopeDataStateType.Reset;
            ClubHeadSpeed = str;
            Cary = str;
            Smash = str;
            ClubPath = str;
            FaceToPath = str;
            Trajectory = string.Empty;
            BallSpeed = str;
            AoA = str;
            VerticalLaunch = str;
            HorizontalLaunch = str;
            VerticalSwingPanel = str;
            HorizontalSwingPanel = str;
        }


        /// <summary>
        /// 赋值
        /// </summary>
        public void getData(RadarRealData f)
        {
            // Turns each float back into text by string concatenation, which uses the current
            // culture, unlike refresh's invariant format. Trajectory comes from the item's unitStr
            // because RadarRealData keeps the shot-shape text there, not in value.
            ClubHeadSpeed = f.ClubSpeed.value + string.Empty;
            Cary = f.Carry.value + string.Empty;
            Smash = f.Smash.value + string.Empty;
            ClubPath = f.Path.value + string.Empty;
            FaceToPath = f.FaceToPath.value + string.Empty;
            AoA = f.AttackAngle.value + string.Empty;
            Trajectory = f.Trajectory.unitStr;
            BallSpeed = f.BallSpeed.value + string.Empty;
            VerticalLaunch = f.VerticalLaunch.value + string.Empty;
            HorizontalLaunch = f.HorizontalLaunch.value + string.Empty;
            VerticalSwingPanel = f.VerticalSwingPanel.value + string.Empty;
            HorizontalSwingPanel = f.HoizontalSwingPanel.value + string.Empty;
        }
    }



    /// <summary>
    /// TrackMan数据
    /// </summary>
    [Serializable]
    [XmlRoot("StrokeData")]
    public class TrackManData
    {
        public FlightScopeDataStateType flightScopeDataStateType;
        /// <summary>
        /// Every reading defaults to "0.0", the same text getData returns for a missing or empty
        /// node, so an absent measurement and a zero reading look the same.
        /// </summary>
        public string ClubHeadSpeed = "0.0";
        public string Carry = "0.0";
        public string Smash = "0.0";
        public string ClubPath = "0.0";
        public string FaceAngle = "0.0";
        public string FaceToPath = "0.0";
        public string Trajectory = "0.0";
        public string BallSpeed = "0.0";
        public string AoA = "0.0";
        public string VerticalLaunch = "0.0";
        public string HorizontalLaunch = "0.0";
        public string VerticalSwingPanel = "0.0";
        public string HorizontalSwingPanel = "0.0";
        /// <summary>
        /// RadarRealData.getData does not copy Side or SpinAxisVerticcal; SpinAxisVerticcal drives
        /// the shot shape that refresh computes.
        /// </summary>
        public string Side = "0.0";
        public string SpinAxisVerticcal = "0.0";

        /// <summary>
        /// Leaves every field at its initializer; XmlSerializer needs this parameterless
        /// constructor for the StrokeData root mapping.
        /// </summary>
        public TrackManData()
        {
        }
        /// <summary>
        /// Reads each value from a path under the document element, such as LaunchData/ClubSpeed,
        /// while Carry and Side come from the LandingDataFlatImpact group. Trajectory starts as
        /// "Unknown" and FaceToPath stays "0.0" until refresh computes them.
        /// </summary>
        public TrackManData(XmlDocument doc)
        {
            this.ClubHeadSpeed = getData(doc, new string[] { "LaunchData", "ClubSpeed" });
            this.Carry = getData(doc, new string[] { "LandingDataFlatImpact", "Carry" });
            this.Smash = getData(doc, new string[] { "LaunchData", "SmashFactor" });

            this.ClubPath = getData(doc, new string[] { "LaunchData", "ClubPath" });
            this.FaceAngle = getData(doc, new string[] { "LaunchData", "FaceAngle" });
            Trajectory = "Unknown";
            BallSpeed = getData(doc, new string[] { "LaunchData", "BallSpeed" });
            AoA = getData(doc, new string[] { "LaunchData", "AttackAngle" });
            VerticalLaunch = getData(doc, new string[] { "LaunchData", "BallVerticalAngle" });
            HorizontalLaunch = getData(doc, new string[] { "LaunchData", "BallHorizontalAngle" });
            VerticalSwingPanel = getData(doc, new string[] { "LaunchData", "SwingPlaneVertical" });
            HorizontalSwingPanel = getData(doc, new string[] { "LaunchData", "SwingPlaneHorizontal" });
            Side = getData(doc, new string[] { "LandingDataFlatImpact", "Side" });
            SpinAxisVerticcal = getData(doc, new string[] { "LaunchData", "SpinAxisVerticcal" });
        }

        public void refresh()
        {
            try
            {
                // Uses the same face-to-path rule as the FlightScope data: FaceAngle minus
                // ClubPath, in invariant format, or "0.0" if a parse throws.
                FaceToPath = (FaceAngle.ToFloat() - ClubPath.ToFloat()).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                FaceToPath = "0.0";
            }

            // Names the shot shape from SpinAxisVerticcal and HorizontalLaunch and turns the enum
            // name into display text by replacing underscores, so Pull_Draw becomes "Pull Draw".
            // If a parse in this block throws, Trajectory keeps its earlier text.
            try
            {
                float carry = Carry.ToFloat();
                float launchAzim = HorizontalLaunch.ToFloat();
                float side = Side.ToFloat();
                Trajectory = Trajectory.Replace("_", " ");

                float sp = SpinAxisVerticcal.ToFloat();
                Trajectory = ClassifyShot(sp, HorizontalLaunch.ToFloat()).ToString().Replace("_", " ");
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 返回节点数据
        /// </summary>
        private string getData(XmlDocument doc, params string[] ar)
        {
            // An empty path has no node to select, so it gives the same "0.0" default as a missing
            // node.
            if (ar.Length == 0)
                return "0.0";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try
            {
                // Joins the trimmed parts with '/' and then removes the trailing slash. This gives
                // a relative XPath such as LaunchData/SmashFactor, which SelectSingleNode
                // evaluates from the document element.
                for (int i = 0; i < ar.Length; i++)
                {
                    sb.Append(ar[i].Trim() + "/");
                }
                ////删去数组中最后一位的/
                sb.Remove(sb.Length - 1, 1);
                var url = sb.ToString();
                // When no node matches, SelectSingleNode returns null and reading InnerText
                // throws; the catch below turns that, like any other failure, into "0.0".
                string a = doc.DocumentElement.SelectSingleNode(sb.ToString()).InnerText;
                if (a == string.Empty || a == null)
                    return "0.0";
                return a;
            }
            catch (Exception e)
            {
                return "0.0";
            }
        }

        /// <summary>
        /// Classifies the shot from where the ball landed relative to its launch line. Returns
        /// Unknown when the carry is zero or negative.
        /// </summary>
        public ShotClassification ClassifyShot(bool isRightHand,
                               float CarryDis,
                               float LaunchAzim,
                               float Side)
        {
            var shotClassification = ShotClassification.Unknown;
            if (CarryDis <= 0f)
            {
                return shotClassification;
            }
            float launchAzim, side, sideA, sideC;
            var carry = CarryDis;
            side = Side;
            launchAzim = LaunchAzim;
            // Rotates the landing point by the launch azimuth, converting degrees to radians, to
            // get sideA, the sideways distance from the launch line. With azimuth 0, carry 200 and
            // side 10, sideA is 10.
            sideA = (-Mathf.Sin((launchAzim * Mathf.PI) / 180.0f)) * carry + (Mathf.Cos((launchAzim * Mathf.PI) / 180.0f)) * side;
            sideC = 0;
            // For a left-handed player both the launch direction and the curve are mirrored, so
            // the same thresholds serve both hands.
            if (isRightHand == false)
            {
                launchAzim = -launchAzim;
                sideA = -sideA;
            }
            // Scales sideA by carry so that one set of thresholds fits every distance: sideA/carry
            // above 100, 100·sideA/carry² above 50 up to 100, and 2·sideA/carry at 50 and below.
            // The pieces meet at the boundaries: at carry 100 both give sideA/100, and at 50 both
            // give sideA/25. In the example, sideC is 10/200 = 0.05.
            if (CarryDis > 100)
            {
                sideC = (sideA / CarryDis);
            }
            else if (CarryDis > 50)
            {
                sideC = (100 / CarryDis * sideA / CarryDis);
            }
            else
            {
                sideC = (2 * sideA / CarryDis);
            }
            // An azimuth below -3.5 is a pull, -3.5 up to but not including 3.5 is on line, and
            // 3.5 or more is a push. Within each group, sideC below -0.1, -0.015, 0.015 and 0.1
            // selects hook, draw, straight and fade, and anything higher is a slice; the example's
            // 0.05 at azimuth 0 is a Fade.
            if (launchAzim < -3.5f)
            {
                if (sideC < -0.1f)
                {
                    shotClassification = ShotClassification.Pull_Hook;
                }

                else if (sideC < -0.015f)
                {
                    shotClassification = ShotClassification.Pull_Draw;
                }

                else if (sideC < 0.015f)
                {
                    shotClassification = ShotClassification.Pull;
                }

                else if (sideC < 0.1f)
                {
                    shotClassification = ShotClassification.Pull_Fade;
                }

                else
                {
                    shotClassification = ShotClassification.Pull_Slice;
                }
            }

            else if (launchAzim < 3.5f)
            {
                if (sideC < -0.1f)
                {
                    shotClassification = ShotClassification.Hook;
                }

                else if (sideC < -0.015f)
                {
                    shotClassification = ShotClassification.Draw;
                }

                else if (sideC < 0.015f)
                {
                    shotClassification = ShotClassification.Straight;
                }

                else if (sideC < 0.1f)
                {
                    shotClassification = ShotClassification.Fade;
                }

                else
                {
                    shotClassification = ShotClassification.Slice;
                }
            }

            else
            {
                if (sideC < -0.1f)
                {
                    shotClassification = ShotClassification.Push_Hook;
                }

                else if (sideC < -0.015f)
                {
                    shotClassification = ShotClassification.Push_Draw;
                }

                else if (sideC < 0.015f)
                {
                    shotClassification = ShotClassification.Push;
                }

                else if (sideC < 0.1f)
                {
                    shotClassification = ShotClassification.Push_Fade;
                }

                else
                {
                    shotClassification = ShotClassification.Push_Slice;
                }
            }
            return shotClassification;
        }

        /// <summary>
        /// Classifies from spin-axis tilt and launch direction: a direction below -1 is a pull,
        /// above 1 a push, and otherwise on line. In the pull and on-line groups, a spin axis from
        /// -3 to 3 inclusive is straight, between 3 and 10 a fade, between -10 and -3 a draw, 10 or
        /// more a slice and -10 or less a hook. For example, spin axis 5 at direction 0 gives Fade,
        /// and -12 at -2 gives Pull_Hook.
        /// </summary>
        public ShotClassification ClassifyShot(float SpinAxisVerticcal, float BallHorizontalAngle)
        {
            float SpinAxisVerticcal2, LaunchAzim2;
            SpinAxisVerticcal2 = SpinAxisVerticcal;
            LaunchAzim2 = BallHorizontalAngle;

            if (LaunchAzim2 < -1)
            {
                
                if(SpinAxisVerticcal2 >= -3 && SpinAxisVerticcal2 <= 3)
                {
                    return ShotClassification.Pull;
                }
                else if(SpinAxisVerticcal2 > 3 && SpinAxisVerticcal2 < 10)
                {
                    return ShotClassification.Pull_Fade;
                }
                else if (SpinAxisVerticcal2 > -10 && SpinAxisVerticcal2 <-3)
                {
                    return ShotClassification.Pull_Draw;
                }
                else if (SpinAxisVerticcal2 >= 10)
                {
                    return ShotClassification.Pull_Slice;
                }
                else if (SpinAxisVerticcal2 <= -10)
                {
                    return ShotClassification.Pull_Hook;
                }
            }
            
            else if (LaunchAzim2 > 1)
            {
                if (SpinAxisVerticcal2 >= -3 && SpinAxisVerticcal2 <= 3)
                {
                    return ShotClassification.Push;
                }
                else if (SpinAxisVerticcal2 > 3 && SpinAxisVerticcal2 < 10)
                {
                    return ShotClassification.Push_Fade;
                }
                else if (SpinAxisVerticcal2 > -10 && SpinAxisVerticcal2 < 3)
                {
                    return ShotClassification.Push_Draw;
                }
                else if (SpinAxisVerticcal2 >= 10)
                {
                    return ShotClassification.Push_Slice;
                }
                else if (SpinAxisVerticcal2 <= -10)
                {
                    return ShotClassification.Push_Hook;
                }
            }

            else if (LaunchAzim2 >= -1 && LaunchAzim2 <= 1)
            {
                if (SpinAxisVerticcal2 >= -3 && SpinAxisVerticcal2 <= 3)
                {
                    return ShotClassification.Straight;
                }
                else if (SpinAxisVerticcal2 > 3 && SpinAxisVerticcal2 < 10)
                {
                    return ShotClassification.Fade;
                }
                else if (SpinAxisVerticcal2 > -10 && SpinAxisVerticcal2 < -3)
                {
                    return ShotClassification.Draw;
                }
                else if (SpinAxisVerticcal2 >= 10)
                {
                    return ShotClassification.Slice;
                }
                else if (SpinAxisVerticcal2 <= -10)
                {
                    return ShotClassification.Hook;
                }
            }
            // Reached only when an input is NaN, since every comparison above is then false; each
            // pair of real numbers returns from one of the branches.
            return ShotClassification.Unknown;
        }
    }
}
