/*
 * Parses two kinds of frame about gyroscope calibration. One is a result frame with frame type 3
 * that carries a pass/fail outcome. The other is a 0x04/0x79 frame that lists the sensors whose
 * calibration failed. Each method returns null when the frame does not match, so callers can try
 * it on any frame.
 */
using System.Collections.Generic;
using Com.Torvafen.Utils;
using Com.Torvafen.PNSerialPort;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_GyroScopeCaliInfo : PNSerialPortFrame_Base
    {
        public static readonly byte BYTE_FRAME_TYPE_GYRO_CALI_INFO = 0x04;
        public static readonly byte BYTE_DATA_TYPE_GYRO_CALI_INFO = 0x79;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static readonly int OFFSET_DATA_LEN = 6;

        private static bool isGyroScopeResultFrame(List<byte> data, int start, int len)
        {
            // A result frame must have frame type 3, and bytes 5, 6 and 7 must equal 1, 3 and 8.
            if (getValidFrameType(data, start) == 3)
            {
                if (data[start + OFFSET_DATA_TYPE] == 1 && data[start + OFFSET_DATA_LEN] == 3 && data[start + OFFSET_DATA_LEN + 1] == 8)
                {
                    return true;
                }
            }
            return false;
        }

        public static GyroScopeCaliResult getCommandGyroScopeCaliResult(List<byte> data, int start, int len)
        {
            GyroScopeCaliResult result = null;
            if (isGyroScopeResultFrame(data, start, len))
            {
                result = new GyroScopeCaliResult();
                // Bytes cannot be negative, so a sum of zero means bytes 8, 9 and 10 are all zero.
                // Any nonzero byte there reports failure.
                result.result = (data[start + OFFSET_DATA_LEN + 2] + data[start + OFFSET_DATA_LEN + 3] + data[start + OFFSET_DATA_LEN + 4]) == 0;
            }

            return result;
        }

        public static List<byte> getFailedSensorInfo(List<byte> data, int start, int len)
        {
            List<byte> result = null;
            if (getValidFrameType(data, start) == BYTE_FRAME_TYPE_GYRO_CALI_INFO
            && data[start + OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_GYRO_CALI_INFO)
            {
                int length = (int)data[start + OFFSET_DATA_LEN];
                result = new List<byte>();
                // Copies the bytes from offset 7 up to start+length-3, with the length taken from
                // byte 6. For example, a length of 12 copies offsets 7 to 9. A length of 9 or less
                // gives an empty list, not null.
                for (int offset = start + OFFSET_DATA_LEN + 1; offset < start + length - 2; offset++)
                {
                    result.Add(data[offset]);
                }
            }
            return result;
        }
    }
}
