/*
 * Windows serial device that wraps a native SerialPortDevice library through P/Invoke and holds
 * one native handle in serialPortDevice. OpenDevice creates the handle, and OpenConnection opens a
 * port on it with a name and baud rate, creating the handle first if needed. Read, write and close
 * check the native open state before acting, and DestroyDevice closes and then releases the
 * handle. Unlike the Android device, it forwards data and status callbacks to the native side.
 * Like it, it logs every received chunk as hex lines to hitdata or positiondata files when
 * ApplicationExtensionArgus.SaveSerialPortData is set.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Torvafen.Utils;
using Client.Utils;
using System.IO;
using System.IO.Ports;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortDeviceWin : IComDevice
    {
        /// <summary>
        /// All imports use the C calling convention, and every one except CreateSerialPort takes
        /// the handle it returns as its first argument.
        /// </summary>
        [DllImport("SerialPortDevice",
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.SysUInt)]
        static extern private UIntPtr CreateSerialPort();

        /// <summary>
        /// The runtime does not keep a marshaled delegate alive on the native side's behalf, so
        /// whoever registers a callback must hold a reference to it for as long as the native
        /// library may call it.
        /// </summary>
        [DllImport("SerialPortDevice",
            CallingConvention = CallingConvention.Cdecl)]
        static extern private bool RegisterReceivedDataCallback(UIntPtr sp, PNSerialPortReceivedDataCallback handle);

        [DllImport("SerialPortDevice",
            CallingConvention = CallingConvention.Cdecl)]
        static extern private bool RegisterSerialPortStatusChangedCallback(UIntPtr sp, PNSerialPortStatusChangedCallback handle);

        [DllImport("SerialPortDevice",
           CallingConvention = CallingConvention.Cdecl)]
        static extern private SerialPortStatus OpenSerialPort(UIntPtr sp, string  portName, int bauntRate);

        [DllImport("SerialPortDevice",
          CallingConvention = CallingConvention.Cdecl)]
        static extern private int SerialPortWrite(UIntPtr sp, byte[] data, int len);

        [DllImport("SerialPortDevice",
           CallingConvention = CallingConvention.Cdecl)]
        static extern private int SerialPortRead(UIntPtr sp,byte[] buffer, int bufferLen);

        [DllImport("SerialPortDevice",
        CallingConvention = CallingConvention.Cdecl)]
        static extern private SerialPortStatus IsSerialPortOpenning(UIntPtr sp);

        [DllImport("SerialPortDevice",
        CallingConvention = CallingConvention.Cdecl)]
        static extern private bool CloseSerialPort(UIntPtr sp);

        [DllImport("SerialPortDevice",
        CallingConvention = CallingConvention.Cdecl)]
        static extern private bool DestroySerialPort(UIntPtr sp);

        /// <summary>
        /// Zero means no native device exists; in that state IsDeviceOpenning reports PortInvalid
        /// and CloseDevice returns true.
        /// </summary>
        private UIntPtr serialPortDevice = UIntPtr.Zero;

        private string simuDataFolder = ApplicationExtensionArgus.EXTENSION_DIRECTORY;
        private string currentFile = string.Empty;

        public PNSerialPortDeviceWin()
        {
        }

        public string[] GetAvailableDevices()
        {
            // Lists port names through System.IO.Ports, whether or not a native handle exists.
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        public void OpenDevice()
        {
            if (serialPortDevice != UIntPtr.Zero && IsSerialPortOpenning(serialPortDevice)!=SerialPortStatus.PortOpened)
            {
                // 没有打开的前提下销毁
                DestroySerialPort(serialPortDevice);
            }
            serialPortDevice = CreateSerialPort();
        }

        public SerialPortStatus OpenConnection(params object[] parameters)
        {

            // parameters[0] becomes the port name through ToString and parameters[1] the baud rate
            // through Convert.ToInt32, for example ("COM3", 115200). Fewer than two values return
            // PortInvalid without touching the native side, and a value Convert.ToInt32 cannot
            // convert throws.
            if (parameters == null || parameters.Length < 2) { return SerialPortStatus.PortInvalid; }

            if (serialPortDevice == UIntPtr.Zero)
            {
                OpenDevice();
            }

            if (serialPortDevice != UIntPtr.Zero)
            {
                return OpenSerialPort(serialPortDevice, parameters[0].ToString(), Convert.ToInt32(parameters[1]));
            }

            return SerialPortStatus.PortInvalid;
        }

        public int DeviceWrite(byte[] data, int len)
        {
            if (IsDeviceOpenning() != SerialPortStatus.PortOpened) { return -1; }
            return SerialPortWrite(serialPortDevice, data, len);           
        }
        public int DeviceRead(ref byte[] buffer, int bufferLen)
        {
            if (IsDeviceOpenning() != SerialPortStatus.PortOpened) { return -1; }
            // Whatever count the native read returns is passed back unchanged; only a positive
            // count is logged.
            int rlen = SerialPortRead(serialPortDevice, buffer, bufferLen);
            if (ApplicationExtensionArgus.SaveSerialPortData && rlen > 0)
            {
                try
                {
                    SaveBuffer(buffer, rlen);
                }
                catch (Exception) { }
                
            }
         
            return rlen;
        }
        /// <summary>
        /// Uses the same logging scheme as the Android device. Each read becomes one hex line,
        /// written synchronously to a hitdata file while the current person is Recording. Otherwise
        /// the line is appended asynchronously through FileManager to a positiondata file that
        /// rolls over once it passes 512 KB. DeviceRead catches anything thrown here.
        /// </summary>
        private void SaveBuffer(byte[] buffer,int rlen)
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
                    // Whole kilobytes, rounded down: 525,312 bytes gives 513 and a new file,
                    // 524,288 bytes gives 512 and the same file.
                    long fileSizeKB = currentFileInf.Length / 1024;
                    if (fileSizeKB > 512)
                    {
                        currentFile = "positiondata"+ DateTime.Now.ToFileTime() + ".txt";
                    }
                }
                Client.Utils.MonoSingleton<Client.Utils.FileManager>.Instance.AsyncAppendString(simuDataFolder + currentFile, ByteUtils.bytesToHexString(buffer, 0, rlen));

            }
        }

        public SerialPortStatus IsDeviceOpenning()
        {
           return serialPortDevice == UIntPtr.Zero?SerialPortStatus.PortInvalid: IsSerialPortOpenning(serialPortDevice);
        }

        public bool CloseDevice()
        {
            if (serialPortDevice == UIntPtr.Zero) { return true; }
            // Only an open port is closed natively; any other state already counts as closed and
            // returns true.
            if (IsDeviceOpenning() != SerialPortStatus.PortOpened)
            {
                return true;
            }
            return CloseSerialPort(serialPortDevice);
        }

        /// <summary>
        /// Closes before destroying. The handle field is cleared once destruction succeeds.
        /// </summary>
        public bool DestroyDevice()
        {
            // The close result is only logged; destruction is attempted whether or not the close
            // succeeded.
            bool bolCloase = CloseDevice();
            MonoSingleton<LogManager>.Instance.error("Close device result:"+bolCloase);
            if (serialPortDevice != UIntPtr.Zero)
            {
                bool boldestroy = DestroySerialPort(serialPortDevice);
                MonoSingleton<LogManager>.Instance.error("Destroy device result:" + boldestroy);
                if (boldestroy)
                {
                    serialPortDevice = UIntPtr.Zero;
                }
                return boldestroy;
            }
            return true;
        }

        /// <summary>
        /// These one-argument public methods resolve to the two-argument private imports of the
        /// same name; called before a handle exists, they pass UIntPtr.Zero to the native side.
        /// </summary>
        public bool RegisterReceivedDataCallback(PNSerialPortReceivedDataCallback handle)
        {
            return RegisterReceivedDataCallback(serialPortDevice, handle);
        }

        public bool RegisterSerialPortStatusChangedCallback(PNSerialPortStatusChangedCallback handle)
        {
            return RegisterSerialPortStatusChangedCallback(serialPortDevice, handle);
        }
    }
}
