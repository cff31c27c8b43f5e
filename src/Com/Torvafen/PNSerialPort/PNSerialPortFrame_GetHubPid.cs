/*
 * Extracts the hub PID text from a frame whose frame type is 0x04 and whose byte 5 is 0x15. It
 * returns an empty string for any other frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Com.Torvafen.Utils;
using Com.Torvafen.PNSerialPort;


namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_GetHubPid : PNSerialPortFrame_Base
    {
        public static readonly byte BYTE_FRAME_TYPE_GETHUBPID = 0x04;
        public static readonly byte BYTE_DATA_TYPE_GETHUBPID = 0x15;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static readonly int OFFSET_DATA_LEN = 6;

        public static String getHubPid(List<byte> data, int start, int len)
        {
            string hubPid = string.Empty;
            if (getValidFrameType(data, start) == BYTE_FRAME_TYPE_GETHUBPID
                && data[start + OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_GETHUBPID)
            {
                int length = (int)data[start + OFFSET_DATA_LEN];
                // The length comes from byte 6. Bytes are read backwards from start+length-3 down
                // to start+13, so the string holds them in reverse frame order. For example, a
                // length of 20 reads offsets 17 down to 13 and gives five characters.
                for (int offset = start + length - 3; offset >= start + OFFSET_DATA_LEN + 7; offset--)
                {
                    hubPid += (char)data[offset];
                }
            }

            return hubPid;
        }
    }
}
