/*
 * Copies the payload out of a firmware-information frame, recognized by type byte 0x04 and
 * data-type byte 0x16, and returns null for any other frame.
 */
using System.Collections.Generic;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_FirmWareInfo : PNSerialPortFrame_Base
    {
        public PNSerialPortFrame_FirmWareInfo()
            : base()
        {
        }

        public static readonly byte BYTE_FRAME_TYPE_FIRMWAREINFO = 0x04;
        public static readonly byte BYTE_DATA_TYPE_FIRMWAREINFO = 0x16;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static readonly int OFFSET_DATA_LEN = 6;

        public static  List<byte> getFirmWareInfo( List<byte> data, int start, int len)
        {
            List<byte> retF = null;
            if (PNSerialPortFrame_Base.getValidFrameType(data, start) == BYTE_FRAME_TYPE_FIRMWAREINFO && data[start + OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_FIRMWAREINFO)
            {
                // The byte at offset 6 is the total frame length, and the copy runs from offset 7
                // up to but not including the parity byte; length 20 yields bytes 7 through 17,
                // eleven in all.
                int out_validLength = data[start + OFFSET_DATA_LEN];
                retF = new List<byte>();
                for (int i = start + OFFSET_DATA_LEN + 1; i < start + out_validLength - 2; i++)
                {
                    retF.Add(data[i]);
                }

                // Positions 0, 2, 4 and 6 of the copy are replaced with fixed values, so the
                // payload must hold at least seven bytes, which means a frame length of 16 or
                // more.
                retF[0] = (byte)0x90;
                retF[2] = (byte)0x48;
                retF[4] = (byte)0x91;
                retF[6] = (byte)0x22;
              
            }
            return retF;
        }
    }
}
