/*
 * A scene singleton owns the serial link through myDevice. OpenSerialPort starts the ScanPorts
 * coroutine, which keeps the first port whose hub replies to StartHubConnection. ReadLoop, on its
 * own thread, then buffers the incoming bytes, pushes data frames straight to PNLibManager and
 * queues every other frame in receivedFrames. Update drains that queue on the main thread, decodes
 * the frames into public fields and events, and closes the port once the read thread marks it
 * lost. The flags portOpened, hubAnswered and portLost cross threads as volatile fields, and
 * command frames are written under a lock on myDevice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Client.Utils;
using Com.Torvafen.PNLibrary;
using UnityEngine;

namespace Com.Torvafen.PNSerialPort
{
    /// <summary>
    /// The owner of the hub link (myDevice). Opening scans the ports for one whose hub answers; a read
    /// thread then splits the incoming bytes into frames, hands the sensor data frames to the motion
    /// solver, and queues the other frames, which Update decodes on the main thread into the fields
    /// and events below. Every command is a frame built by PNSerialPortFrame_Command (or
    /// PNSerialPortFrame_ImpactThreshold); a command returns its sequence byte, which the hub's
    /// result frame carries back. Command parameters: p0 names the function, p1.. its arguments.
    /// </summary>
    public class PNSerialPortSocket : MonoSingleton<PNSerialPortSocket>
    {
        public enum FirmwareUploadStatus
        {
            NOT_START,
            INPROGRESS,
            DONE_ERROR,
            DONE_SUCC
        }

        public delegate void PNSerialPortOpenResultHandler(object sender, SerialPortStatus status);

        public event PNSerialPortOpenResultHandler OnPNSerialPortOpenResult;
        public event EventHandler<SerialPortStatus> OnPNSerialPortEventReceived;
        public event EventHandler<List<SensorPowerInfo>> OnPNPowerInfoReceived;
        public event EventHandler<EnumSenserChannel> OnPNHubFreqInfoReceived;
        public event EventHandler<List<byte>> OnPNGyroscopeCaliResult;
        public event EventHandler<List<string>> OnPNTaskProgress;
        public event EventHandler<List<byte>> OnPNFirmareCertReceived;
        public event EventHandler<IList<CompassCaliData>> OnCompassCaliDataReceived;
        public event EventHandler<SensorJumpResult> OnPNSensorJumpResult;

        /// <summary>
        /// Every port tried during the scan is opened at this rate.
        /// </summary>
        private const int BAUD_RATE = 921600;
        /// <summary>
        /// In seconds; ScanPorts polls in 0.1 s steps, so a silent port costs about ten waits.
        /// </summary>
        private const float HUB_ANSWER_TIMEOUT = 1f;
        /// <summary>
        /// Used as the command type byte of every compass calibration command below.
        /// </summary>
        private const byte DATA_TYPE_COMPASS = 0x0B;

        /// <summary>
        /// Must be assigned before OpenSerialPort, since ScanPorts calls it without a null check.
        /// </summary>
        public IComDevice myDevice;
        /// <summary>
        /// Set for the whole coroutine, so OpenSerialPort ignores calls made during a scan.
        /// </summary>
        public bool isScanningPort;
        public CompassCaliCmdResult compassCaliCommandResult;
        public List<CompassCaliData> caliDatas = new List<CompassCaliData>();
        public List<byte> currentFirmWareUpdateSertKey = new List<byte>();
        public List<SensorPowerInfo> currentSensorsPowerInfo = new List<SensorPowerInfo>();
        public HubVersion hubVersion;
        public List<SensorVersion> sensorsVersion = new List<SensorVersion>();

        private Thread readThread;
        /// <summary>
        /// portOpened is set true before the read thread starts and false to make it stop.
        /// hubAnswered is set by the read thread on any valid frame and polled by ScanPorts.
        /// portLost is set by the read thread and acted on in Update.
        /// </summary>
        private volatile bool portOpened;
        private volatile bool hubAnswered;
        private volatile bool portLost;
        /// <summary>
        /// Each command increments this with Interlocked.Increment, so commands sent from different
        /// threads get different numbers.
        /// </summary>
        private int sequence;
        /// <summary>
        /// Cleared by GroupGyroscopeCaliStart and filled by a later reply frame; it is null when
        /// the result frame comes before any such list.
        /// </summary>
        private List<byte> failedGyroscopeSensors;
        /// <summary>
        /// Frames pass from the read thread to Update here, with both sides locking the queue.
        /// </summary>
        private readonly Queue<List<byte>> receivedFrames = new Queue<List<byte>>();

        #region port
        public void OpenSerialPort()
        {
            if (!isScanningPort)
            {
                StartCoroutine(ScanPorts());
            }
        }

        /// <summary>
        /// Tries each port in turn: the first one that opens and whose hub sends a valid frame within
        /// HUB_ANSWER_TIMEOUT stays open.
        /// </summary>
        private IEnumerator ScanPorts()
        {
            isScanningPort = true;
            // Any port left open is closed first, without releasing the device; this also joins an
            // earlier read thread.
            CloseSerialPort(false);
            SerialPortStatus status = SerialPortStatus.PortInvalid;
            // A null port list counts as empty, so status stays PortInvalid and the open result
            // reports that.
            foreach (string port in myDevice.GetAvailableDevices() ?? new string[0])
            {
                status = myDevice.OpenConnection(port, BAUD_RATE);
                if (status != SerialPortStatus.PortOpened)
                {
                    continue;
                }
                // Reading starts before the handshake is sent so the reply can't be missed;
                // StartReading also resets hubAnswered.
                StartReading();
                StartHubConnection();
                // waited counts steps, not measured time, so the wait is about ten 0.1 s yields
                // however long each frame really takes.
                for (float waited = 0; !hubAnswered && waited < HUB_ANSWER_TIMEOUT; waited += 0.1f)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                if (hubAnswered)
                {
                    break;
                }
                // This port opened, so the close raises PortClosed to OnPNSerialPortEventReceived
                // for each port that stayed silent.
                CloseSerialPort(false);
                status = SerialPortStatus.PortInvalid;
            }
            isScanningPort = false;
            // PortOpened is raised only when a hub answered, while the open result is raised every
            // time, with PortInvalid when no port kept an answer.
            if (status == SerialPortStatus.PortOpened && OnPNSerialPortEventReceived != null)
            {
                OnPNSerialPortEventReceived(this, status);
            }
            if (OnPNSerialPortOpenResult != null)
            {
                OnPNSerialPortOpenResult(this, status);
            }
        }

        /// <summary>
        /// Stops the read thread and closes the port; destroy also releases the device.
        /// </summary>
        public void CloseSerialPort(bool destroy)
        {
            // The flag is read before clearing so PortClosed is raised only for a port that was
            // open. Clearing it first makes ReadLoop leave its loop, so the Join below returns
            // after at most one read or 5 ms sleep.
            bool wasOpened = portOpened;
            portOpened = false;
            if (readThread != null)
            {
                // Join returns at once when ReadLoop already ended after a device loss.
                readThread.Join();
                readThread = null;
            }
            if (myDevice != null)
            {
                myDevice.CloseDevice();
                if (destroy)
                {
                    // Only a destroy call releases the device; ScanPorts closes ports without it
                    // so the device can open the next one.
                    myDevice.DestroyDevice();
                }
            }
            if (wasOpened && OnPNSerialPortEventReceived != null)
            {
                OnPNSerialPortEventReceived(this, SerialPortStatus.PortClosed);
            }
        }

        private void OnDestroy()
        {
            CloseSerialPort(true);
        }

        private void StartReading()
        {
            lock (receivedFrames)
            {
                // Frames left from an earlier port are dropped so Update doesn't decode them for
                // the new one.
                receivedFrames.Clear();
            }
            // The flags are reset before portOpened is set and before the thread starts, so the
            // new thread never sees stale values.
            hubAnswered = portLost = false;
            portOpened = true;
            readThread = Singleton<ThreadManager>.Instance.StartThread(ReadLoop);
            // Set after the thread has started, which the runtime allows; as a background thread
            // it doesn't hold the process open.
            readThread.IsBackground = true;
        }

        /// <summary>
        /// The read thread: reads the port, splits the bytes into frames, pushes the sensor data
        /// frames to the solver and queues the others for the main thread. It ends when the socket
        /// closes the port, or marks the port lost when the device closes it.
        /// </summary>
        private void ReadLoop()
        {
            byte[] buffer = new byte[4096];
            List<byte> stream = new List<byte>();
            while (portOpened)
            {
                if (myDevice.IsDeviceOpenning() != SerialPortStatus.PortOpened)
                {
                    // The thread ends without clearing portOpened, so Update sees portLost with
                    // portOpened still set and closes the port on the main thread.
                    portLost = true;
                    return;
                }
                int count = myDevice.DeviceRead(ref buffer, buffer.Length);
                if (count <= 0)
                {
                    // Zero or less means nothing arrived, so the thread sleeps 5 ms instead of
                    // spinning.
                    Thread.Sleep(5);
                    continue;
                }
                // stream keeps a partial frame from one read to the next, and SplitFrames removes
                // only what it consumed.
                stream.AddRange(buffer.Take(count));
                SplitFrames(stream);
            }
        }

        private void SplitFrames(List<byte> stream)
        {
            // For example, in 30 buffered bytes with a whole 20-byte frame at 2 and a frame start
            // at 22 whose length comes back NA, the loop handles bytes 2 to 21, stops at 22 and
            // removes the first 22 bytes, keeping 8 for the next read.
            int start = PNSerialPortFrame_Base.getValidFrameStart(stream, 0);
            while (start >= 0)
            {
                int len = PNSerialPortFrame_Base.getValidFrameLen(stream, start);
                if (len == PNSerialPortFrame_Base.FRAME_VALIDATION_RESULT_NA)
                {
                    // NA means the frame from start isn't complete yet, so it is kept for the next
                    // read.
                    break;
                }
                if (len > 0)
                {
                    HandleFrame(stream.GetRange(start, len));
                }
                // A non-positive length other than NA moves the search on by one byte, so a bad
                // start can't stall the loop.
                start = PNSerialPortFrame_Base.getValidFrameStart(stream, start + Math.Max(len, 1));
            }
            // With no start left the whole buffer is dropped; otherwise only the bytes before the
            // kept start go.
            stream.RemoveRange(0, start < 0 ? stream.Count : start);
        }

        private void HandleFrame(List<byte> frame)
        {
            // Any valid frame, data or reply, counts as the hub's answer for ScanPorts.
            hubAnswered = true;
            byte type = PNSerialPortFrame_Base.getValidFrameType(frame, 0);
            // Data frames skip the queue and go to the solver right away on the read thread, so
            // they don't wait for Update.
            if (type == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_REALTIME || type == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_TRIGGERED
                || type == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_BUFFERED)
            {
                PNLibManager.PNPushData(frame.ToArray(), frame.Count);
                return;
            }
            lock (receivedFrames)
            {
                receivedFrames.Enqueue(frame);
            }
        }
        #endregion

        #region replies
        /// <summary>
        /// Decodes the queued frames on the main thread, where the listeners touch the views.
        /// </summary>
        private void Update()
        {
            // Compass samples from all frames drained in this Update are gathered, so listeners
            // get one batch per frame.
            List<CompassCaliData> compassData = new List<CompassCaliData>();
            while (true)
            {
                List<byte> frame;
                lock (receivedFrames)
                {
                    if (receivedFrames.Count == 0)
                    {
                        break;
                    }
                    frame = receivedFrames.Dequeue();
                }
                // Decoding runs outside the lock so the read thread can keep queuing.
                DecodeFrame(frame, compassData);
            }
            if (compassData.Count > 0)
            {
                // caliDatas keeps growing across Updates until clearCompassCalidata empties it.
                caliDatas.AddRange(compassData);
                if (OnCompassCaliDataReceived != null)
                {
                    OnCompassCaliDataReceived(this, compassData);
                }
            }
            // The close is done here rather than on the read thread because CloseSerialPort joins
            // that thread, which can't join itself; PortClosed is then raised on the main thread.
            if (portLost && portOpened)
            {
                CloseSerialPort(false);
            }
        }

        private void DecodeFrame(List<byte> frame, List<CompassCaliData> compassData)
        {
            int len = frame.Count;
            byte type = PNSerialPortFrame_Base.getValidFrameType(frame, 0);
            if (type == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_RESULT)
            {
                // Every result frame is passed to each result parser, and compassCaliCommandResult
                // is overwritten by whatever the first one returns.
                compassCaliCommandResult = PNSerialPortFrame_CompassCaliCmdResult.getCommandCompassCaliResult(frame, 0, len);
                GyroScopeCaliResult gyroscope = PNSerialPortFrame_GyroScopeCaliInfo.getCommandGyroScopeCaliResult(frame, 0, len);
                SensorJumpResult jump = PNSerialPortFrame_SensorJumpResult.getCommandJumpResult(frame, 0, len);
                if (gyroscope != null && OnPNGyroscopeCaliResult != null)
                {
                    // The event carries the failed-sensor list from an earlier frame, not the
                    // parsed gyroscope result.
                    OnPNGyroscopeCaliResult(this, failedGyroscopeSensors);
                }
                if (jump != null && OnPNSensorJumpResult != null)
                {
                    OnPNSensorJumpResult(this, jump);
                }
                return;
            }
            // Frames of any other type are ignored.
            if (type != PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_LONG_U)
            {
                return;
            }
            // The data type byte picks the parser, and a type not listed is dropped.
            switch (frame[PNSerialPortFrame_HubVersion.OFFSET_DATA_TYPE])
            {
                case 0x01:
                    // Only the first parsed entry is kept.
                    hubVersion = PNSerialPortFrame_HubVersion.getHubVersion(frame, 0, len)[0];
                    break;
                case 0x71:
                    List<SensorVersion> versions = PNSerialPortFrame_SensorVersion.getSensorVersion(frame, 0, len);
                    // Entries are replaced by sensorId: a sensor in this frame keeps only its
                    // newest version, and a sensor absent from it keeps its earlier entry.
                    sensorsVersion.RemoveAll(known => versions.Any(version => version.sensorId == known.sensorId));
                    sensorsVersion.AddRange(versions);
                    break;
                case 0x72:
                    // Power info is replaced as a whole, unlike the versions.
                    currentSensorsPowerInfo = PNSerialPortFrame_PowerInfo.getSensorPowerInfo(frame, 0, len);
                    if (OnPNPowerInfoReceived != null)
                    {
                        OnPNPowerInfoReceived(this, currentSensorsPowerInfo);
                    }
                    break;
                case 0x12:
                    if (OnPNHubFreqInfoReceived != null)
                    {
                        OnPNHubFreqInfoReceived(this, GetChannel(PNSerialPortFrame_HubFreq.getHubFreq(frame, 0, len)));
                    }
                    break;
                case 0x16:
                    currentFirmWareUpdateSertKey = PNSerialPortFrame_FirmWareInfo.getFirmWareInfo(frame, 0, len);
                    if (OnPNFirmareCertReceived != null)
                    {
                        OnPNFirmareCertReceived(this, currentFirmWareUpdateSertKey);
                    }
                    break;
                case 0x08:
                    // Samples are gathered here and raised as one batch by Update.
                    compassData.Add(PNSerialPortFrame_CompassCaliInfo.getCommandCompassCaliResult(frame, 0, len));
                    break;
                case 0x79:
                    failedGyroscopeSensors = PNSerialPortFrame_GyroScopeCaliInfo.getFailedSensorInfo(frame, 0, len);
                    break;
            }
        }

        /// <summary>
        /// The channel named after a hub frequency (C_2402 for 2402 MHz), C_UNKNOW for any other.
        /// </summary>
        private static EnumSenserChannel GetChannel(int frequency)
        {
            string name = "C_" + frequency;
            // The IsDefined check keeps Enum.Parse from throwing; a name that isn't a member gives
            // C_UNKNOW.
            return Enum.IsDefined(typeof(EnumSenserChannel), name) ? (EnumSenserChannel)Enum.Parse(typeof(EnumSenserChannel), name) : EnumSenserChannel.C_UNKNOW;
        }

        private static int GetFrequency(EnumSenserChannel channel)
        {
            // Strips the "C_" prefix, e.g. C_2402 becomes 2402; for C_UNKNOW int.Parse throws
            // FormatException.
            return int.Parse(channel.ToString().Substring(2));
        }
        #endregion

        #region commands
        private byte Send(byte[] frame)
        {
            // With no open port nothing is written, but the frame is still built and its sequence
            // returned.
            if (myDevice != null && portOpened)
            {
                // The lock keeps frames written from different threads from interleaving on the
                // device.
                lock (myDevice)
                {
                    myDevice.DeviceWrite(frame, frame.Length);
                }
            }
            // The byte is read back from the built frame, so the caller gets exactly what the
            // frame carries.
            return frame[PNSerialPortFrame_Base.OFFSET_FRAME_SEQ];
        }

        private byte Command(byte dest, byte cmdType, params byte[] cmdParams)
        {
            // Parameters are padded with zeros to five bytes, e.g. a single 0x71 goes out as 0x71,
            // 0, 0, 0, 0; more than five makes CopyTo throw ArgumentException.
            byte[] padded = new byte[5];
            cmdParams.CopyTo(padded, 0);
            return Send(PNSerialPortFrame_Command.getCommandStream(Interlocked.Increment(ref sequence), PNSerialPortFrame_Base.BYTE_DEVICE_HOST, dest, cmdType, padded));
        }

        private byte HubCommand(byte cmdType, params byte[] cmdParams)
        {
            return Command(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, cmdType, cmdParams);
        }

        private byte SystemCommand(int dest, byte function, byte argument = 0)
        {
            // System commands put 0x00 in p0, the function in p1 and its argument in p2; dest is
            // cast to byte, so an id above 255 wraps.
            return Command((byte)dest, PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_SYSTEM, 0x00, function, argument);
        }

        public void StartHubConnection()
        {
            // This is the handshake whose reply ScanPorts waits for.
            SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x01);
        }

        public void StartRealtimeRecording()
        {
            // Differs from the six-axis start only in p2, 1 here against 0 there.
            SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x02, 1);
        }

        public void StartSixAxisRealtimeRecording()
        {
            SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x02, 0);
        }

        /// <summary>
        /// Ends the data mode when stopSensors is set; sleepSensor asks the sensors to sleep too.
        /// </summary>
        public void StopRealtimeRecording(bool sleepSensor, bool stopSensors)
        {
            // With stopSensors false no frame is sent, so sleepSensor has no effect then.
            if (stopSensors)
            {
                SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x03, (byte)(sleepSensor ? 1 : 0));
            }
        }

        public void StopDataMode()
        {
            // The same frame StopRealtimeRecording sends with sleepSensor false, since the
            // argument defaults to 0.
            SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x03);
        }

        public void PowerOffSensors()
        {
            SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x04);
        }

        public void Cmd_ResetHub()
        {
            SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x05);
        }

        public void Cmd_ResetHubWithDelay(float seconds)
        {
            // Invoke finds the method by name and runs it after the delay in scaled game time, so
            // renaming Cmd_ResetHub stops this reset.
            Invoke("Cmd_ResetHub", seconds);
        }

        public void Cmd_UseFlashBuffer(int size)
        {
            // The size goes as three little-endian bytes, e.g. 0x012345 as 0x45, 0x23, 0x01; bits
            // above 24 are dropped.
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_SYSTEM, 0x00, 0x06, (byte)size, (byte)(size >> 8), (byte)(size >> 16));
        }

        /// <summary>
        /// Sends len bytes of data from start as upload frame number frame; returns the frame
        /// number's low byte, the sequence of the hub's result.
        /// </summary>
        public byte Cmd_UpLoadFirmWareDataFrame(int frame, byte[] data, int start, int len)
        {
            byte[] cmdParams = new byte[2 + len];
            // The length prefix is two little-endian bytes, e.g. 300 is sent as 0x2C, 0x01.
            cmdParams[0] = (byte)len;
            cmdParams[1] = (byte)(len >> 8);
            Array.Copy(data, start, cmdParams, 2, len);
            // The shared sequence counter isn't advanced here, since the frame number takes its
            // place.
            return Send(PNSerialPortFrame_Command.getFirmwareDataStream(frame, PNSerialPortFrame_Base.BYTE_DEVICE_HOST, PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0, cmdParams));
        }

        /// <summary>
        /// Flashes the uploaded image as the hub's boot (true) or application (false).
        /// </summary>
        public byte Cmd_UpdateHubFirmware(bool boot)
        {
            // p2 is 0 for boot and 1 for application.
            return SystemCommand(PNSerialPortFrame_Base.BYTE_DEVICE_HUB, 0x07, (byte)(boot ? 0 : 1));
        }

        public byte Cmd_UpdateSensorFirmwareBoot(int sensorId)
        {
            // The three sensor updates differ only in p2: 0, 1 and 2.
            return SystemCommand(sensorId, 0x08, 0);
        }

        public byte Cmd_UpdateSensorFirmwareM0(int sensorId)
        {
            return SystemCommand(sensorId, 0x08, 1);
        }

        public byte Cmd_UpdateSensorFirmwareM4(int sensorId)
        {
            return SystemCommand(sensorId, 0x08, 2);
        }

        public void ChangeDensorID(int oldId, int newId)
        {
            // The new id is cast to byte, so values above 255 wrap.
            SystemCommand(oldId, 0x09, (byte)newId);
        }

        public void Cmd_SenSorJump(int sensorId)
        {
            SystemCommand(sensorId, 0x0A);
        }

        public void GroupGyroscopeCaliStart()
        {
            // Clearing here means the result event carries only a list received after this start.
            failedGyroscopeSensors = null;
            // The three calibration steps differ only in the last parameter, 1, 2 or 3.
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_SYSTEM, 0x03, 0x08, 1);
        }

        public void GroupGyroscopeCaliStep2()
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_SYSTEM, 0x03, 0x08, 2);
        }

        public void GroupGyroscopeCaliStep3()
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_SYSTEM, 0x03, 0x08, 3);
        }

        public void Cmd_GetHubVersion()
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_QUERY, 0x01, 0x00);
        }

        public void Cmd_GetHubVersion_New()
        {
            // Differs from Cmd_GetHubVersion only in p1.
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_QUERY, 0x01, 0x01);
        }

        public void Cmd_GetSensorsVersion()
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_QUERY, 0x71);
        }

        public void Cmd_GetSensorsPowerInfo()
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_QUERY, 0x72);
        }

        public void Cmd_GetFirmareCert()
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_QUERY, 0x16);
        }

        public void GetTriggeredClubData()
        {
            // Sent to the club sensor rather than the hub.
            Command(PNSerialPortFrame_Base.BYTE_DEVICE_SENSOR_CLUB, PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_QUERY, 0x32);
        }

        /// <summary>
        /// Moves the hub and the sensors it hears to a frequency in MHz.
        /// </summary>
        public void SetFrequency(int frequency)
        {
            // The frequency is sent as its offset from HUB_FREQ_BASE_OFFSET in one byte, so an
            // offset outside 0 to 255 wraps; p2 is 0 here, while SetHubFrequency sends 1.
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_CONFIG, 0x12, (byte)(frequency - PNSerialPortFrame_HubFreq.HUB_FREQ_BASE_OFFSET), 0);
        }

        public void SetFrequency(EnumSenserChannel channel)
        {
            SetFrequency(GetFrequency(channel));
        }

        /// <summary>
        /// Moves the hub alone to the channel, to hear the sensors already there.
        /// </summary>
        public void SetHubFrequency(EnumSenserChannel channel)
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_CONFIG, 0x12, (byte)(GetFrequency(channel) - PNSerialPortFrame_HubFreq.HUB_FREQ_BASE_OFFSET), 1);
        }

        public void SetSensorAxis(EnmSenserAxisMode mode)
        {
            // Nine is sent as 1 and every other mode as 0.
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_CONFIG, 0x20, (byte)(mode == EnmSenserAxisMode.Nine ? 1 : 0));
        }

        public void SetAxisModeEnableApose()
        {
            HubCommand(PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_CONFIG, 0x21, 1);
        }

        /// <summary>
        /// The club sensor's impact threshold, in degrees a second.
        /// </summary>
        public void SetImpactThreshold(float threshold)
        {
            // The int cast truncates toward zero, e.g. 250.9 is sent as 250.
            Send(PNSerialPortFrame_ImpactThreshold.getImpactThresholdStream(Interlocked.Increment(ref sequence), (int)threshold));
        }
        #endregion

        #region compass calibration
        /// <summary>
        /// Puts a sensor into compass mode.
        /// </summary>
        public byte SendCompassCali1(int sensorId)
        {
            // Addressed to one sensor, unlike the hub-addressed compass commands below.
            return Command((byte)sensorId, DATA_TYPE_COMPASS, 0x01);
        }

        /// <summary>
        /// Asks each sensor in compass mode for one magnetometer sample (into caliDatas).
        /// </summary>
        public byte SendCompassCali2()
        {
            // The samples come back as frames that Update decodes into caliDatas.
            return HubCommand(DATA_TYPE_COMPASS, 0x02);
        }

        public void clearCompassCalidata()
        {
            caliDatas.Clear();
        }

        public void CompassCaliStart()
        {
            HubCommand(DATA_TYPE_COMPASS, 0x03);
        }

        public void CompassCaliStop()
        {
            HubCommand(DATA_TYPE_COMPASS, 0x04);
        }

        /// <summary>
        /// Writes a sensor's compass calibration: 48 bytes, the 3x3 matrix and the offset as floats.
        /// </summary>
        public byte CompassSetCalibrationData(int sensorId, byte[] calibration)
        {
            // The calibration bytes go to the frame builder unchanged; their length isn't checked
            // here.
            return Send(PNSerialPortFrame_Command.getCompassSetCalibrationDataStream(Interlocked.Increment(ref sequence),
                PNSerialPortFrame_Base.BYTE_DEVICE_HOST, (byte)sensorId, DATA_TYPE_COMPASS, calibration));
        }

        /// <summary>
        /// Makes the sensor keep the calibration written to it.
        /// </summary>
        public byte SensorDataPersistent(int sensorId)
        {
            return Command((byte)sensorId, DATA_TYPE_COMPASS, 0x05);
        }
        #endregion
    }
}
