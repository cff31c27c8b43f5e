/*
 * Recognizes a result frame of the standard 13-byte length and returns its sequence byte plus
 * three payload bytes; any other frame yields null.
 */
using System.Collections.Generic;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class CompassCaliCmdResult{
        public int frameIndex;

        public IList<byte> value;
    }

    public class PNSerialPortFrame_CompassCaliCmdResult:PNSerialPortFrame_Base
    {
        public PNSerialPortFrame_CompassCaliCmdResult():base()
        {
        }

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static readonly int OFFSET_DATA_LEN = 6;
        private static bool isCompassResultFrame(List<byte> data, int start, int len)
        {
            if (PNSerialPortFrame_Base.getValidFrameType(data, start) == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_RESULT
                && len == PNSerialPortFrame_Base.LEN_FRAME_TYPE_RESULT)
            {
                return true;
            }
            return false;
        }
        public static CompassCaliCmdResult getCommandCompassCaliResult(List<byte> data, int start, int len)
        {

            // value is a new list of the bytes at start + 8 through start + 10, which in a 13-byte
            // frame lie before the parity byte at 11 and the end byte at 12.
            if (isCompassResultFrame(data, start, len))
            {
                return new CompassCaliCmdResult()
                {
                    frameIndex = data[start + OFFSET_FRAME_SEQ],
                    value = data.GetRange(start + 8, 3),
                };
            }
            return null;
        }
    }
}
