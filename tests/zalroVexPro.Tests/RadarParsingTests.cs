/*
 * These tests check how the radar readings become tiles. A FlightScope result is deserialized with
 * XmlSerializer, while a TrackMan stroke is wrapped in an XmlDocument that TrackManData reads. In
 * both cases refresh is called before RadarRealData.getData copies the values into tiles. Further
 * cases cover shot-shape classification, comma-decimal cultures and numbers that do not parse.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Xunit;
using zalroVex.Data;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The radars' XML as RadarMonitor.XMLtoObject reads it: FlightScope through the serializer,
    /// TrackMan by element paths; then RadarRealData.getData fills the tiles.
    /// </summary>
    public class RadarParsingTests
    {
        /// <summary>
        /// Builds a TrackMan stroke from launch and landing fragments, then calls refresh so the
        /// fields are filled when it returns. The default landing gives a carry of 231.7.
        /// </summary>
        static TrackManData TrackMan(string launchData, string landing = "<Carry>231.7</Carry><Side>-12.4</Side>")
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<StrokeData><LaunchData>" + launchData + "</LaunchData><LandingDataFlatImpact>" + landing + "</LandingDataFlatImpact></StrokeData>");
            TrackManData data = new TrackManData(doc);
            data.refresh();
            return data;
        }

        [Fact]
        public void AFlightScopeResultGivesTheTilesWithFaceToPathAndItsShotName()
        {
            string xml = "<FlightScopeResult><ClubheadSpeed>42.5</ClubheadSpeed><CarryDist>182.3</CarryDist><Smash>1.45</Smash>"
                + "<ClubStrikeDir>-1.5</ClubStrikeDir><ClubFaceAngle>2</ClubFaceAngle><RightHandedClassification>Push/Fade</RightHandedClassification>"
                + "<LaunchSpeed>61.6</LaunchSpeed><ClubStrikeDirVert>-3.2</ClubStrikeDirVert><LaunchElev>12.4</LaunchElev><LaunchAzim>2.6</LaunchAzim>"
                + "<SwingPlaneTilt>58.1</SwingPlaneTilt><SwingPlaneRotation>1.9</SwingPlaneRotation></FlightScopeResult>";
            FlightScopeResultData data = (FlightScopeResultData)new XmlSerializer(typeof(FlightScopeResultData)).Deserialize(new StringReader(xml));
            data.refresh();
            RadarRealData tiles = new RadarRealData();
            tiles.getData(data);

            // Face to path is the face angle minus the strike direction: 2 - (-1.5) = 3.5.
            Assert.Equal(3.5f, tiles.FaceToPath.value, 3);
            Assert.Equal(42.5f, tiles.ClubSpeed.value, 3);
            Assert.Equal(182.3f, tiles.Carry.value, 3);
            // The attack angle tile takes its value from ClubStrikeDirVert.
            Assert.Equal(-3.2f, tiles.AttackAngle.value, 3);
            // The shot name is shown as the tile's unit text, with the value type Text, and is not
            // parsed as a number.
            Assert.Equal("Push/Fade", tiles.Trajectory.unitStr);
            Assert.Equal(RadarDataValueType.Text, tiles.Trajectory.radarDataValueType);
            Assert.Equal(RadarDataValueType.Length, tiles.Carry.radarDataValueType);
        }

        [Fact]
        public void ATrackManStrokeIsReadByPathAndClassifiedFromItsSpinAxisAndDirection()
        {
            TrackManData data = TrackMan("<ClubSpeed>95.2</ClubSpeed><SmashFactor>1.47</SmashFactor><ClubPath>-2.4</ClubPath><FaceAngle>-0.8</FaceAngle>"
                + "<BallSpeed>139.9</BallSpeed><BallHorizontalAngle>-2.3</BallHorizontalAngle><SpinAxisVerticcal>-6.5</SpinAxisVerticcal>");
            RadarRealData tiles = new RadarRealData();
            tiles.getData(data);

            Assert.Equal(95.2f, tiles.ClubSpeed.value, 3);
            Assert.Equal(231.7f, tiles.Carry.value, 3);
            // Face angle minus club path: -0.8 - (-2.4) = 1.6.
            Assert.Equal(1.6f, tiles.FaceToPath.value, 3);
            // A direction of -2.3 is past -1, so the shot is a pull. A spin axis of -6.5 lies
            // between -3 and -10, so it is a draw.
            Assert.Equal("Pull Draw", tiles.Trajectory.unitStr);
            // An element the stroke lacks reads as 0.
            Assert.Equal(0f, tiles.AttackAngle.value);
        }

        [Fact]
        public void TheRadarsDecimalPointsReadAlikeOnAMachineWhoseDecimalSignIsAComma()
        {
            // The culture in use is saved so the finally block can restore it, and later tests run
            // under their usual culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // In de-DE the decimal sign is a comma, so "42.5" would be misread by parsing that
            // depends on the culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                AFlightScopeResultGivesTheTilesWithFaceToPathAndItsShotName();
                ATrackManStrokeIsReadByPathAndClassifiedFromItsSpinAxisAndDirection();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// These cases place ±1 and ±3 on the straight side and ±10 on the slice or hook side. For
        /// example, 9.9 gives a fade and 10 gives a slice.
        /// </summary>
        [Theory]
        [InlineData(0f, 0f, ShotClassification.Straight)]
        [InlineData(5f, 1f, ShotClassification.Fade)]
        [InlineData(-5f, -1f, ShotClassification.Draw)]
        [InlineData(10f, 0f, ShotClassification.Slice)]
        [InlineData(-10f, 0f, ShotClassification.Hook)]
        [InlineData(3f, -1.5f, ShotClassification.Pull)]
        [InlineData(9.9f, -1.5f, ShotClassification.Pull_Fade)]
        [InlineData(-4f, -1.5f, ShotClassification.Pull_Draw)]
        [InlineData(12f, -1.5f, ShotClassification.Pull_Slice)]
        [InlineData(-12f, -1.5f, ShotClassification.Pull_Hook)]
        [InlineData(-3f, 1.5f, ShotClassification.Push)]
        [InlineData(4f, 1.5f, ShotClassification.Push_Fade)]
        [InlineData(-4f, 1.5f, ShotClassification.Push_Draw)]
        [InlineData(10f, 1.5f, ShotClassification.Push_Slice)]
        [InlineData(-10f, 1.5f, ShotClassification.Push_Hook)]
        public void TheShotShapeSplitsDirectionAtOneDegreeAndSpinAxisAtThreeAndTen(float spinAxis, float direction, ShotClassification shape)
        {
            // The instance has no document, so each shape depends only on the two arguments.
            Assert.Equal(shape, new TrackManData().ClassifyShot(spinAxis, direction));
        }

        [Fact]
        public void AStrokeWhoseNumbersDoNotParseKeepsAnUnknownShapeAndAZeroFaceToPath()
        {
            // ClubPath and Carry are not numbers here, and getData is never called, so the
            // stroke's own string fields are checked.
            TrackManData data = TrackMan("<ClubPath>n/a</ClubPath><FaceAngle>1</FaceAngle><BallHorizontalAngle>0</BallHorizontalAngle><SpinAxisVerticcal>2</SpinAxisVerticcal>",
                "<Carry>x</Carry>");

            Assert.Equal("Unknown", data.Trajectory);
            // Because the club path failed to parse, face to path keeps its zero, formatted to one
            // decimal place.
            Assert.Equal("0.0", data.FaceToPath);
        }
    }
}
