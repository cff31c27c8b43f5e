/*
 * Simulated serial device that replays hex lines saved earlier, the hitdata and positiondata files
 * written by the Android and Windows devices, instead of talking to hardware. OpenConnection only
 * marks the port opened. DeviceRead then pulls one line at a time from GetStringData, at most once
 * every 25 ms, decodes it to bytes and copies them into the caller's buffer. GetStringData picks a
 * random file whose prefix fits the current person's state (hitdata while Recording, positiondata
 * otherwise), loads its non-empty lines into currentContent and hands them out front to back. It
 * picks a new random file once the lines run out or the state changes. Writes are accepted and
 * discarded, and callbacks are not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Com.Torvafen.Utils;
using Client.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortDeviceSimu : IComDevice
    {
        /// <summary>
        /// Overwritten with ApplicationExtensionArgus.EXTENSION_DIRECTORY on every GetStringData
        /// call, so this initial value only stands until the first read.
        /// </summary>
        private string simuDataFolder = "C:\\programdata\\zalroVexProSimu\\";
        private string currentFile = string.Empty;
        /// <summary>
        /// Lines still to be handed out from currentFile; emptied and refilled whenever a new file
        /// is picked.
        /// </summary>
        IList<string> currentContent = new List<string>();
        /// <summary>
        /// Holds the enum's default value until OpenConnection sets PortOpened; CloseDevice and
        /// DestroyDevice set PortClosed, after which GetStringData returns empty strings.
        /// </summary>
        private SerialPortStatus currStatus;

        /// <summary>
        /// Time of the last read that produced a line; DeviceRead uses it to keep reads more than
        /// 25 ms apart.
        /// </summary>
        private DateTime lastReadTime = DateTime.Now;

        public PNSerialPortDeviceSimu()
        {
        }

        public void OpenDevice()
        {
            MonoSingleton<LogManager>.Instance.error("OpenDevice");
        }

        public string[] GetAvailableDevices()
        {
            return new string[] { "COM1", "COM2" };
        }

        public SerialPortStatus OpenConnection(params object[] parameters)
        {
            currStatus = SerialPortStatus.PortOpened;
            return SerialPortStatus.PortOpened;
        }

        public int DeviceWrite(byte[] data, int len)
        {
            // Reports all len bytes as written without storing them.
            return len;
        }

        private string GetStringData()
        {
            simuDataFolder = ApplicationExtensionArgus.EXTENSION_DIRECTORY;
            if (IsDeviceOpenning() != SerialPortStatus.PortOpened) { return string.Empty; }
            if (PeopleMag.CurrentPeolpe.playerState == PlayerState.Recording)
            {
                // A reload happens when the queue is empty or the last file was a positiondata
                // file, so entering Recording drops the unread rest of the previous file.
                if (!currentContent.Any() || !currentFile.StartsWith("hitdata"))
                {
                    DirectoryInfo dInfo = new DirectoryInfo(simuDataFolder);
                    FileInfo[] fileInfs = dInfo.GetFiles("hitdata*.txt");
                    // With no matching files, currentFile and the queue stay as they were and an
                    // empty string is returned.
                    if (fileInfs.Count() <= 0)
                    {
                        return string.Empty;
                    }
                    // The choice is uniform over the matching files and may pick the file just
                    // finished, so the same recording can replay twice in a row.
                    Random ran = new Random();
                    int targetFileIndex = ran.Next(0, fileInfs.Count());
                    currentFile = fileInfs[targetFileIndex].Name;

                    currentContent.Clear();
                    using (StreamReader sr = File.OpenText(simuDataFolder + currentFile))
                    {
                        string str = string.Empty;
                        while ((str = sr.ReadLine()) != null)
                        {
                            if (!string.IsNullOrEmpty(str))
                            {
                                currentContent.Add(str);
                            }
                        }
                    }

                }
                if (currentFile.StartsWith("hitdata") && currentContent.Any())
                {
                    string tmp = currentContent.First();
                    currentContent.RemoveAt(0);
                    return tmp;
                }

            }
            else
            {

                // Mirrors the Recording branch for positiondata files; leaving Recording likewise
                // discards any unread hitdata lines.
                if (!currentContent.Any() || !currentFile.StartsWith("positiondata"))
                {

                    DirectoryInfo dInfo = new DirectoryInfo(simuDataFolder);
                    FileInfo[] fileInfs = dInfo.GetFiles("positiondata*.txt");
                    if (fileInfs.Count() <= 0)
                    {
                        return string.Empty;
                    }
                    Random ran = new Random();
                    int targetFileIndex = ran.Next(0, fileInfs.Count());
                    currentFile = fileInfs[targetFileIndex].Name;

                    currentContent.Clear();
                    using (StreamReader sr = File.OpenText(simuDataFolder + currentFile))
                    {
                        string str = string.Empty;
                        while ((str = sr.ReadLine()) != null)
                        {
                            if (!string.IsNullOrEmpty(str))
                            {
                                currentContent.Add(str);
                            }
                        }
                    }

                }
                if (currentFile.StartsWith("positiondata") && currentContent.Any())
                {
                    string tmp = currentContent.First();
                    currentContent.RemoveAt(0);
                    return tmp;
                }

            }

            return string.Empty;
        }

        public int DeviceRead(ref byte[] buffer, int bufferLen)
        {
            DateTime now = DateTime.Now;
            TimeSpan dtime = now - lastReadTime;
            // Calls within 25 ms of the last successful read return -1 without using up a line;
            // reads at 10 ms and 30 ms after a hit return -1 and then the next line.
            if (dtime.TotalMilliseconds <= 25)
            {
                return -1;
            }
            int len = -1;

            try
            {
                string str = GetStringData();
                // An empty string means a closed port, no matching file or no lines; lastReadTime
                // is not updated then, so the next call tries again at once.
                if (!str.Any())
                {
                    return -1;
                }

                lastReadTime = DateTime.Now;
                byte[] tmp = ByteUtils.hexStringToBytes(str.Replace(" ", string.Empty));

                if (tmp == null || tmp.Length <= 0)
                {
                    return -1;
                }

                // bufferLen is not checked; an exception while decoding or copying is swallowed,
                // and the method returns whatever len holds at that point.
                len = tmp.Length;

                for (int i = 0; i < len; i++)
                {
                    buffer[i] = tmp[i];
                }
            }
            catch (Exception)
            {
            }
            return len;
        }

        public SerialPortStatus IsDeviceOpenning()
        {
            return currStatus;
        }

        public bool CloseDevice()
        {
            currStatus = SerialPortStatus.PortClosed;
            return true;
        }

        public bool DestroyDevice()
        {
            currStatus = SerialPortStatus.PortClosed;
            return true;
        }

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
