/*
 * Connects to a golf launch sensor over TCP and forwards each shot result to RadarMonitor.
 * StartFSServer calls InitializeFS, which creates the sensor and status objects if they are
 * missing and attaches the result and status handlers. It then opens the connection to
 * FSServerIp:FSServerPort. Each result is converted into a RadarRealData with display titles and
 * passed to RadarMonitor. Each status change is copied into extendedStatus. CloseFSServer closes
 * the sensor but keeps the instance for the next start.
 */
using UnityEngine;
using System;
using EDH.GolfSensor.GolfSensorLocal;
namespace zalroVex.UI.Pad
{
    public class FlightScopeRadarDataManager : Client.Utils.MonoSingleton<FlightScopeRadarDataManager>
    {

        /// <summary>
        /// Created on first use by InitializeFS and kept across close and start, so reconnecting
        /// reuses the same instance and handlers.
        /// </summary>
        public GolfSensorLocal golfSensor;
        public ExtendedStatus extendedStatus;

        /// <summary>
        /// Endpoint used by StartFSServer. As public fields, these values can be changed before
        /// connecting.
        /// </summary>
        public string FSServerIp = "192.168.2.1";
        public ushort FSServerPort = 5100;


        /// <summary>
        /// 开始输入端口
        /// </summary>
        public void StartFSServer()
        {
            // InitializeFS catches its own exceptions, so this method still tries to open if the
            // sensor exists. An exception from Open lands in the outer catch and is only logged.
            try
            {
                InitializeFS();
                Debug.Log("开始连接。。。");
                if (golfSensor != null)
                {
                    // Open reports failure through its return value. Neither success nor failure
                    // reaches the caller; both are only logged.
                    if (golfSensor.Open(FSServerIp, FSServerPort))
                    {
                        Debug.Log("连接成功-------" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else
                    {
                        Debug.Log("Could not open TCP connection. Perhaps someone else already connected to it" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }


            }
            catch (Exception e)
            {
                Debug.Log("连接失败。。。" + e.ToString());
            }



        }

        public void CloseFSServer()
        {
            if (golfSensor != null)
            {
                golfSensor.Close();
            }
        }


        void InitializeFS()
        {
            try
            {
                Debug.Log("开始。。。初始化完成11-----" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                if (golfSensor == null)
                {
                    golfSensor = new GolfSensorLocal();
                }
                if (extendedStatus == null)
                {
                    extendedStatus = new ExtendedStatus();
                }

                // Removing each handler before adding it keeps one subscription per event when
                // StartFSServer is called repeatedly. Removing a handler that is not attached does
                // nothing for C# events.
                golfSensor.ResultAvailable -= golfSensor_ResultAvailable;
                golfSensor.StatusChange -= golfSensor_StatusChange;
                golfSensor.ResultAvailable += golfSensor_ResultAvailable;
                golfSensor.StatusChange += golfSensor_StatusChange;
            }
            catch (Exception e)
            {
                Debug.Log("2.1---" + e.ToString());
            }
            Debug.Log("初始化完成-22----" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Runs once per shot result. It copies the sensor's double values into a new RadarRealData
        /// as floats, each with a display title, and passes the record to RadarMonitor. Trajectory
        /// gets a title and unit string but no value.
        /// </summary>
        void golfSensor_ResultAvailable(GolfSensorLocal sender, GolfSensorResult result, string guid)
        {
            Debug.Log("获得实时数据" + result.CarryDistance);
            zalroVex.Data.RadarRealData radarData = new zalroVex.Data.RadarRealData();
            radarData.ClubSpeed.title = "Clubhead Speed";
            radarData.ClubSpeed.value = (float)result.ClubheadSpeed;
            radarData.Carry.title = "Carry";
            radarData.Carry.value = (float)result.CarryDistance;
            radarData.Smash.title = "Smash";
            radarData.Smash.value = (float)result.Smash;
            radarData.Path.title = "Club Path";
            radarData.Path.value = (float)result.ClubStrikeDirectionDeg;
            radarData.FaceToPath.title = "Face to Path";
            // Face to path is derived rather than read: face angle minus strike direction. A face
            // of 2 degrees with a path of -1 degree gives 3.
            radarData.FaceToPath.value = (float)(result.ClubFaceAngleDeg - result.ClubStrikeDirectionDeg);
            radarData.Trajectory.title = "Trajectory";
            radarData.Trajectory.unitStr = "Test";
            radarData.BallSpeed.title = "Ball Speed";
            radarData.BallSpeed.value = (float)result.LaunchSpeed;
            radarData.AttackAngle.title = "AOA";
            radarData.AttackAngle.value = (float)result.ClubAttackAngleDeg;
            radarData.VerticalLaunch.title = "Vertiacl Launch";
            // VerticalLaunch is filled from the launch elevation.
            radarData.VerticalLaunch.value = (float)result.LaunchElevDeg;
            radarData.HorizontalLaunch.title = "Horizontal Launch";
            radarData.HorizontalLaunch.value = (float)result.LaunchAzimDeg;
            radarData.VerticalSwingPanel.title = "VSP";
            radarData.VerticalSwingPanel.value = (float)result.ClubSwingPlaneTiltDeg;
            radarData.HoizontalSwingPanel.title = "HSP";
            radarData.HoizontalSwingPanel.value = (float)result.ClubSwingPlaneRotationDeg;
            Client.Utils.MonoSingleton<RadarMonitor>.Instance.getFSDataFromSensor(radarData);
        }

        /// <summary>
        /// Copies the five status flags into extendedStatus, which holds the latest sensor state.
        /// extendedStatus is created in InitializeFS before this handler is attached, so it exists
        /// whenever the handler runs.
        /// </summary>
        void golfSensor_StatusChange(GolfSensorLocal sender, Status status)
        {
            extendedStatus.Open = status.Open;
            extendedStatus.Connected = status.Connected;
            extendedStatus.Armed = status.Armed;
            extendedStatus.Leveling = status.Leveling;
            extendedStatus.Sleeping = status.Sleeping;
            Debug.Log("Open: " + status.Open.ToString() + "\n");
            Debug.Log("Connected: " + status.Connected.ToString() + "\n");
            Debug.Log("Armed: " + status.Armed.ToString() + "\n");
            Debug.Log("Leveling: " + status.Leveling.ToString() + "\n");
            Debug.Log("Sleeping: " + status.Sleeping.ToString() + "\n");
        }

    }
}
