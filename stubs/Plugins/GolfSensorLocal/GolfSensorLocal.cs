// Stand-in for the FlightScope client library (EDH GolfSensorLocal, a device SDK): a TCP client of the radar that raises each shot result.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace EDH.GolfSensor.GolfSensorLocal
{
    public delegate void ResultAvailableHandler(GolfSensorLocal sender, GolfSensorResult result, string guid);

    public delegate void StatusChangeHandler(GolfSensorLocal sender, Status status);

    public class Status
    {
        public bool Open;
        public bool Connected;
        public bool Armed;
        public bool Leveling;
        public bool Sleeping;
    }

    public class ExtendedStatus : Status
    {
    }

    /// <summary>
    /// One shot; distances in metres, speeds in m/s, angles in degrees, as the radar sends them.
    /// </summary>
    public class GolfSensorResult
    {
        public double CarryDistance;
        public double ClubheadSpeed;
        public double Smash;
        public double ClubStrikeDirectionDeg;
        public double ClubFaceAngleDeg;
        public double LaunchSpeed;
        public double ClubAttackAngleDeg;
        public double LandingElevDeg;
        public double LaunchElevDeg;
        public double LaunchAzimDeg;
        public double ClubSwingPlaneTiltDeg;
        public double ClubSwingPlaneRotationDeg;
    }

    /// <summary>
    /// The radar's link: each message is one XML document followed by a 0 byte; a document rooted at
    /// &lt;FlightScopeResult&gt; is a shot. Events are raised on the reader thread.
    /// </summary>
    public class GolfSensorLocal
    {
        public event ResultAvailableHandler ResultAvailable;
        public event StatusChangeHandler StatusChange;

        TcpClient client;

        public bool Open(string ip, ushort port)
        {
            Close();
            try
            {
                client = new TcpClient(ip, port);
            }
            catch (SocketException)
            {
                client = null;
                return false;
            }
            TcpClient link = client;
            new Thread(() => Read(link)) { IsBackground = true }.Start();
            RaiseStatus(true);
            return true;
        }

        public void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        void RaiseStatus(bool connected)
        {
            StatusChange?.Invoke(this, new Status { Open = connected, Connected = connected, Armed = connected });
        }

        void Read(TcpClient link)
        {
            MemoryStream message = new MemoryStream();
            byte[] buffer = new byte[4096];
            try
            {
                int read;
                while ((read = link.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                    {
                        if (buffer[i] != 0)
                        {
                            message.WriteByte(buffer[i]);
                            continue;
                        }
                        OnMessage(Encoding.UTF8.GetString(message.ToArray()));
                        message.SetLength(0);
                    }
                }
            }
            catch (Exception)
            {
            }
            RaiseStatus(false);
        }

        void OnMessage(string xml)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException)
            {
                return;
            }
            XmlElement root = doc.DocumentElement;
            if (root.Name != "FlightScopeResult" || ResultAvailable == null)
            {
                return;
            }
            Func<string, double> value = name =>
            {
                double number;
                XmlNode node = root.SelectSingleNode(name);
                return node != null && double.TryParse(node.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
            };
            ResultAvailable(this, new GolfSensorResult
            {
                CarryDistance = value("CarryDist"),
                ClubheadSpeed = value("ClubheadSpeed"),
                Smash = value("Smash"),
                ClubStrikeDirectionDeg = value("ClubStrikeDir"),
                ClubFaceAngleDeg = value("ClubFaceAngle"),
                LaunchSpeed = value("LaunchSpeed"),
                ClubAttackAngleDeg = value("ClubStrikeDirVert"),
                LandingElevDeg = value("LandingElev"),
                LaunchElevDeg = value("LaunchElev"),
                LaunchAzimDeg = value("LaunchAzim"),
                ClubSwingPlaneTiltDeg = value("SwingPlaneTilt"),
                ClubSwingPlaneRotationDeg = value("SwingPlaneRotation")
            }, Guid.NewGuid().ToString());
        }
    }
}
