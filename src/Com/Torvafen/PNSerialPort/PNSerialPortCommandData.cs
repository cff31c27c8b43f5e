/*
 * Holds the values the serial-port frame parsers extract or return. VersionDef unpacks a four-part
 * firmware version from three packed bytes and can format or compare it. SensorVersion, HubVersion
 * and LatestFirmwareVersion group several VersionDefs and count as valid only when every version
 * they hold passes isValidVersion. PNCommandResponseData, SensorJumpResult and GyroScopeCaliResult
 * are the result objects built by the individual frame classes.
 */
using System.Collections.Generic;

namespace Com.Torvafen.PNSerialPort
{
    public struct SensorVersion
    {
        public int sensorId;
        public VersionDef bootVer;
        public VersionDef m0Ver;
        public VersionDef m4Ver;

        public bool isValid()
        {
            return bootVer.isValidVersion() && m0Ver.isValidVersion() && m4Ver.isValidVersion();
        }
    }
    public struct VersionDef
    {
        public byte main;
        public byte sub;
        public byte ctrl;
        public byte test;

        /// <summary>
        /// Reads three bytes beginning at start. sub and ctrl are the high and low nibbles of byte
        /// start+0, main is the high nibble of byte start+1, and test is the whole of byte start+2.
        /// The low nibble of start+1 is not read. For example, the bytes 0x23, 0x10, 0x05 give
        /// 1.2.3.5.
        /// </summary>
        public static VersionDef GetVersion(List<byte> dat, int start)
        {
            VersionDef version;
            version.main = (byte)((dat[start + 1] & 0xf0) >> 4);
            version.sub = (byte)((dat[start + 0] & 0xf0) >> 4);
            version.ctrl = (byte)((dat[start + 0] & 0x0f) >> 0);
            version.test = dat[start + 2];
            return version;
        }

        public static VersionDef InvalidVersion()
        {
            VersionDef version;
            version.main = 0;
            version.sub = 0;
            version.ctrl = 0;
            version.test = 0;

            return version;
        }

        public bool isValidVersion()
        {
            return !(main == 0 && (sub == 0 || ctrl == 0) && test == 0);
        }

        public string str()
        {
            return string.Format("{0}.{1}.{2}.{3}", main, sub, ctrl, test);
        }

        public bool Equals(VersionDef other)
        {
            return main == other.main && sub == other.sub && ctrl == other.ctrl && test == other.test;
        }

    }
    public struct HubVersion
    {
        public VersionDef appVer;
        public VersionDef bootVer;

        public bool isValid()
        {
            return bootVer.isValidVersion() && appVer.isValidVersion();
        }
    }
    public struct LatestFirmwareVersion
    {
        public HubVersion hub;
        public SensorVersion sensor;

        public bool isValid()
        {
            return hub.isValid() && sensor.isValid();
        }
    }
    public class PNCommandResponseData
    {
        public byte frameIndex;
        public byte commandType;
        public byte[] commandParams;
        public byte commandResponse;
    }
    public class SensorJumpResult
    {
        public byte frameIndex;
        public byte sensorId;
        public byte[] resultParams;
        public bool result;
    }

    public class GyroScopeCaliResult
    {
        public bool result = false;
    }

}
