/*
 * Serial-port device for Android that forwards each port operation to Java methods on the current
 * Unity activity, reached through UnityPlayer.currentActivity. OpenDevice only fetches that
 * activity object. GetAvailableDevices and OpenConnection call OpenDevice on demand while the
 * object is still null. Write, read and close first ask the Java side whether the port is opened
 * and return early otherwise. Reads arrive as hex text that is turned back into bytes, and when
 * ApplicationExtensionArgus.SaveSerialPortData is set each read is also logged as a hex line to a
 * file. Callback registration is not supported, so callers have to poll DeviceRead.
 */
using System;
using System.Linq;
using Com.Torvafen.Utils;
using UnityEngine;
using Client.Utils;
using System.IO;

namespace Com.Torvafen.PNSerialPort
{
	public class PNSerialPortDeviceAndroid : IComDevice
	{
        /// <summary>
        /// Null until OpenDevice succeeds; every Java call goes through this object, so methods
        /// that need it either open it first or report PortInvalid or -1.
        /// </summary>
        AndroidJavaObject androidJavaObject;

        private AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        private string simuDataFolder = ApplicationExtensionArgus.EXTENSION_DIRECTORY;
        private string currentFile = string.Empty;
        public PNSerialPortDeviceAndroid()
        {
        }

        public void OpenDevice()
        {
            MonoSingleton<LogManager>.Instance.error("OpenDevice");
            Debug.Log("OpenDevice---------------------------------------------");



            if (androidJavaClass == null)
                androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
            
            if (androidJavaClass !=null)
                androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");


        }

        public string[] GetAvailableDevices()
        {
            if (androidJavaObject == null)
            {
                OpenDevice();
            }
            if (androidJavaObject != null)
            {
                return androidJavaObject.Call<string[]>("getAllSerialPortNumbers");
            }

            return null;
        }

        public SerialPortStatus OpenConnection(params object[] parameters)
        {
            Debug.Log("OpenConnection---------------------------------------------");
            if (androidJavaObject == null)
            {
                OpenDevice();
            }
            if (androidJavaObject != null)
            {
                // The parameters go straight to Java and the returned int is cast to
                // SerialPortStatus, so the Java side must use the same numeric values as the enum.
                return (SerialPortStatus)androidJavaObject.Call<int>("OpenConnection", parameters);
            }
            return SerialPortStatus.PortInvalid;
        }

        public int DeviceWrite(byte[] data, int len)
        {
            try
            {
                // Returns -1 both when the port is not open and when the Java call throws.
                if (IsDeviceOpenning() != SerialPortStatus.PortOpened) { return -1; }
              return  androidJavaObject.Call<int>("SerialPortWrite",data, len);

            }
            catch (System.Exception ) { return -1; }
        }

        /// <summary>
        /// Appends the first rlen bytes as one hex line. While the current person is Recording,
        /// lines go synchronously to a hitdata file named with the current file time; otherwise
        /// they go through FileManager.AsyncAppendString to a positiondata file. Switching state
        /// starts a new file because the prefix of currentFile no longer matches.
        /// </summary>
        private void SaveBuffer(byte[] buffer, int rlen)
        {
            if (!Directory.Exists(ApplicationExtensionArgus.EXTENSION_DIRECTORY))
            {
                Directory.CreateDirectory(ApplicationExtensionArgus.EXTENSION_DIRECTORY);
            }

            if (PeopleMag.CurrentPeolpe.playerState == PlayerState.Recording)
            {
                if (!currentFile.StartsWith("hitdata"))
                {
                    currentFile = "hitdata" + DateTime.Now.ToFileTime() + ".txt";
                }
                using (StreamWriter recorder = new StreamWriter(new FileStream(simuDataFolder + currentFile, System.IO.FileMode.Append)))
                {
                    recorder.WriteLine(ByteUtils.bytesToHexString(buffer, 0, rlen));
                    recorder.Close();
                }

            }
            else
            {
                if (!currentFile.StartsWith("positiondata"))
                {
                    currentFile = "positiondata" + DateTime.Now.ToFileTime() + ".txt";
                }
                else
                {
                    FileInfo currentFileInf = new FileInfo(simuDataFolder + currentFile);
                    // Size is rounded down to whole kilobytes, so a new file starts only past 512
                    // KB: 524,288 bytes gives 512 and keeps the file, 525,312 bytes gives 513 and
                    // rolls over.
                    long fileSizeKB = currentFileInf.Length / 1024;
                    if (fileSizeKB > 512)
                    {
                        currentFile = "positiondata" + DateTime.Now.ToFileTime() + ".txt";
                    }
                }
                MonoSingleton<FileManager>.Instance.AsyncAppendString(simuDataFolder + currentFile, ByteUtils.bytesToHexString(buffer, 0, rlen));
               
            }
        }


        public int DeviceRead(ref byte[] buffer, int bufferLen)
        {
            if (IsDeviceOpenning() != SerialPortStatus.PortOpened) { return -1; }
            string readStr = string.Empty;
            try
            {

                readStr = androidJavaObject.Call<string>("SerialPortRead");
            }
            catch (System.Exception )
            {
            }

            // Spaces are removed before decoding, so spaced and unspaced hex text decode the same;
            // a null or empty result is treated as nothing read.
            byte[] tmp = ByteUtils.hexStringToBytes(readStr.Replace(" ", string.Empty));

            if (tmp == null || tmp.Length <= 0)
            {

                return -1;
            }

            // bufferLen is not consulted: the decoded length alone decides how many bytes are
            // copied, so the caller's buffer must be at least that long.
            int len = tmp.Length;

            for (int i = 0; i < len; i++)
            {
                buffer[i] = tmp[i];

            }


            if (ApplicationExtensionArgus.SaveSerialPortData && len > 0)
            {
                // Saving failures are swallowed, so logging never turns a successful read into an
                // error.
                try
                {
                    SaveBuffer(buffer, len);

                }
                catch (System.Exception ) { }
            }

            return len;

           
        }

        public SerialPortStatus IsDeviceOpenning()
        {
            if (androidJavaObject == null)
            {
                return SerialPortStatus.PortInvalid;
            }
            try
            {
                // Any Java-side exception is reported as PortInvalid, which makes write, read and
                // close behave as if the port were not open.
                SerialPortStatus ss = (SerialPortStatus)androidJavaObject.Call<int>("IsSerialPortOpenning");
                return ss;

            }
            catch (System.Exception )
            {
                return SerialPortStatus.PortInvalid;            
            }
            
        }

        public bool CloseDevice()
        {
            // A port that is not open counts as already closed, and true is returned without
            // calling Java.
            if (IsDeviceOpenning() != SerialPortStatus.PortOpened)
            {
                return true;
            }
            return  androidJavaObject.Call<bool>("CloseConnection");
        }

        public bool DestroyDevice()
        {
            return true;
        }

        /// <summary>
        /// Both registration methods return false, because this device delivers data only through
        /// polling DeviceRead.
        /// </summary>
        public bool RegisterReceivedDataCallback(PNSerialPortReceivedDataCallback handle)
        {
            return false;
        }

        public bool RegisterSerialPortStatusChangedCallback(PNSerialPortStatusChangedCallback handle)
        {
            return false;
        }
    }
}
