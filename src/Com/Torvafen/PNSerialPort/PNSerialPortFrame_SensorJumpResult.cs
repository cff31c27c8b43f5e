/*
 * Recognises a sensor jump result frame and builds a SensorJumpResult from it. isJumpResultFrame
 * checks the header bytes, and getCommandJumpResult returns null whenever that check fails.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Torvafen.Utils;
using Com.Torvafen.PNSerialPort;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_SensorJumpResult : PNSerialPortFrame_Base
    {
        public static readonly int OFFSET_COMMAND_SENSORID = 3;
        public static readonly int OFFSET_COMMAND_PARAMS = 8;
        public static readonly int LENGTH_COMMAND_PARAMS = 3;

        private static bool isJumpResultFrame(List<byte> data, int start, int len)
        {
            // Requires frame type 3, byte 5 equal to 1 and byte 6 equal to 0. Together, the two
            // tests on byte 7 pass only when it is 10 or more.
            if (getValidFrameType(data, start) == 3)
            {
                if (data[start + 5] == 1 && data[start + 6] == 0)
                {
                    if (data[start + 7] >= 8 && data[start + 7] >= 10)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static SensorJumpResult getCommandJumpResult(List<byte> data, int start, int len)
        {
            SensorJumpResult result = null;
            if (isJumpResultFrame(data, start, len))
            {
                result = new SensorJumpResult();
                // Byte 2 is the frame index, byte 3 is the sensor ID, and bytes 8 to 10 are the
                // three result parameters.
                result.frameIndex = data[start + 2];
                result.sensorId = data[start + OFFSET_COMMAND_SENSORID];
                byte[] temp = data.GetRange(start + OFFSET_COMMAND_PARAMS, LENGTH_COMMAND_PARAMS).ToArray();
                result.resultParams = temp;
                // Bytes cannot be negative, so a zero sum means all three parameters are zero. Any
                // nonzero parameter reports failure.
                result.result = (temp[0] + temp[1] + temp[2]) == 0;

            }

            return result;
        }
    }
}
