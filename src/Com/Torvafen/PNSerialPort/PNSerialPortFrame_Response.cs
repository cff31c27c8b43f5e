/*
 * Decodes a command-response frame, which has frame type 2, into a PNCommandResponseData. It
 * returns null for any other frame type.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_Response : PNSerialPortFrame_Base
    {
        public const byte BYTE_COMMAND_TYPE_SYSTEM = 0x01;
        public const byte BYTE_COMMAND_TYPE_QUERY = 0x02;
        public const byte BYTE_COMMAND_TYPE_CONFIG = 0x03;

        public static readonly int OFFSET_COMMAND_TYPE = 5;
        public static readonly int OFFSET_COMMAND_PARAMS = 6;
        public static readonly int LENGTH_COMMAND_PARAMS = 4;
        public static readonly int OFFSET_COMMAND_RESPONSE = 10;

        private byte commandType;

        public static PNCommandResponseData getCommandResponseData(List<byte> data, int start, int len)
        {
            PNCommandResponseData commandResponse = null;
            // len is not consulted. data must hold at least start+11 bytes, or the indexer or
            // GetRange throws.
            if (getValidFrameType(data, start) == BYTE_COMMAND_TYPE_QUERY)
            {
                commandResponse = new PNCommandResponseData();
                // Byte 2 is the frame index and byte 5 is the command type. Bytes 6 to 9 are the
                // four parameter bytes and byte 10 is the response code.
                commandResponse.frameIndex = data[start + 2];
                commandResponse.commandType = data[start + OFFSET_COMMAND_TYPE];
                commandResponse.commandParams = data.GetRange(start + OFFSET_COMMAND_PARAMS, LENGTH_COMMAND_PARAMS).ToArray();
                commandResponse.commandResponse = data[start + OFFSET_COMMAND_RESPONSE];
            }

            return commandResponse;
        }
    }
}
