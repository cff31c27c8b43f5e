/*
 * Reads the hub frequency from a frame with frame type 0x04 and data type 0x12, and returns -1
 * when the frame does not match.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Torvafen.Utils;
using Com.Torvafen.PNSerialPort;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_HubFreq : PNSerialPortFrame_Base
    {
        public static readonly byte BYTE_FRAME_TYPE_HUB_FREQ = 0x04;
        public static readonly byte BYTE_DATA_TYPE_HUB_FREQ = 0x12;

        public static readonly int OFFSET_DATA_TYPE = 5;

        public const int HUB_FREQ_BASE_OFFSET = 2400; //hub_freq = response_param + HUB_FREQ_BASE_OFFSET

        public static int getHubFreq(List<byte> data, int start, int len)
        {
            int frequecy = -1;
            if (getValidFrameType(data, start) == BYTE_FRAME_TYPE_HUB_FREQ
                && data[start + OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_HUB_FREQ)
            {
                int offset = start + 7;
                // The single byte at offset 7 is an offset from the 2400 base. For example, 0x50
                // (80) gives 2480, and the range is 2400 to 2655.
                frequecy = (int)(data[offset] & 0xff) + HUB_FREQ_BASE_OFFSET;
            }

            return frequecy;
        }
    }
}
