/*
 * Parses a sensor power report from a frame with frame type 0x04 and data type 0x72. It returns
 * one SensorPowerInfo per three-byte record, or null when the frame does not match.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Torvafen.Utils;
using Com.Torvafen.PNSerialPort;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_PowerInfo : PNSerialPortFrame_Base
    {
        public static readonly byte BYTE_FRAME_TYPE_POWERINFO = 0x04;
        public static readonly byte BYTE_DATA_TYPE_POWERINFO = 0x72;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static List<SensorPowerInfo> getSensorPowerInfo(List<byte> data, int start, int len)
        {
            List<SensorPowerInfo> sensorPowerInfo = null;
            if (getValidFrameType(data, start) == BYTE_FRAME_TYPE_POWERINFO
                && data[start + OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_POWERINFO)
            {
                // Nine bytes of the frame are not records, and each record is 3 bytes. For
                // example, a len of 15 gives 2 records, and any remainder bytes are ignored.
                int dataCount = (len - 9) / 3;
                sensorPowerInfo = new List<SensorPowerInfo>(dataCount);
                int offset = start + 7;

                for (int i = 0; i < dataCount; i++)
                {
                    SensorPowerInfo sensor = new SensorPowerInfo();
                    sensor.sensorId = (byte)(255 & data[offset]);
                    // The power level is the top three bits of the record's third byte, so it
                    // ranges from 0 to 7. For example, 0xE0 gives 7 and 0x40 gives 2. The record's
                    // second byte is not read.
                    sensor.powerLevel = (byte)(255 & ((data[offset + 2] & 224) >> 5));
                    offset += 3;
                    sensorPowerInfo.Add(sensor);
                }
            }

            return sensorPowerInfo;
        }
    }
}
