/*
 * Parses a sensor version report from a frame with frame type 0x04 and data type 0x71. It returns
 * one SensorVersion per 13-byte record, or null when the frame does not match.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_SensorVersion : PNSerialPortFrame_Base
    {
        public static readonly byte BYTE_FRAME_TYPE_SENSORVERSION = 0x04;
        public static readonly byte BYTE_DATA_TYPE_SENSORVERSION = 0x71;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static List<SensorVersion> getSensorVersion(List<byte> data, int start, int len)
        {
            List<SensorVersion> sensorVersions = null;
            if (getValidFrameType(data, start) == BYTE_FRAME_TYPE_SENSORVERSION
                && data[start + OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_SENSORVERSION)
            {
                // Nine bytes of the frame are not records, and each record is 13 bytes. For
                // example, a len of 35 gives 2 records.
                int dataCount = (len - 9) / 13;
                sensorVersions = new List<SensorVersion>(dataCount);
                int offset = start + 7;
                for (int i = 0; i < dataCount; i++)
                {
                    SensorVersion sensor;
                    // Within each record, byte 0 is the sensor ID, bytes 1 to 3 are the m4
                    // version, bytes 7 to 9 are the m0 version and bytes 10 to 12 are the boot
                    // version. Bytes 4 to 6 are not read.
                    sensor.sensorId = 255 & data[offset];
                    sensor.bootVer = VersionDef.GetVersion(data, offset + 10);
                    sensor.m0Ver = VersionDef.GetVersion(data, offset + 7);
                    sensor.m4Ver = VersionDef.GetVersion(data, offset + 1);

                    offset += 13;

                    sensorVersions.Add(sensor);
                }
            }

            return sensorVersions;
        }
    }

}
