/*
 * Builds the outgoing 15-byte command frame that sets the impact threshold.
 * getImpactThresholdParamsStream packs the threshold into six parameter bytes, and
 * getImpactThresholdStream places them inside a fixed header and trailer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_ImpactThreshold : PNSerialPortFrame_Base
    {
        public static readonly byte BYTE_FRAME_TYPE_IMPACTTHRSHOLD = 0x0a;
        public static readonly byte BYTE_DATA_TYPE_IMPACTTHRESHOLD = 0x55;
        private const byte LEN_FRAME_TYPE_IMPACTTHRESHOLD = 0x0f;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static readonly int OFFSET_PARAMS_IMPACTTHRESHOLD = 0x07;
        private const int LEN_PARAMS_IMPACTTHRESHOLD = 0x06;

        public static byte[] getImpactThresholdStream(int seq, int threshold)
        {
            // Layout: byte 0 is 0xfd, byte 1 is frame type 0x0a, byte 2 is the sequence number,
            // bytes 3 to 6 are fixed header bytes including data type 0x55, bytes 7 to 12 are the
            // parameters, byte 13 is parity and byte 14 is 0xfe.
            byte[] streams = new byte[LEN_FRAME_TYPE_IMPACTTHRESHOLD];

            streams[0] = 0xfd;
            streams[1] = BYTE_FRAME_TYPE_IMPACTTHRSHOLD;
            // Only the low byte of seq is kept, so a seq of 257 is sent as 0x01.
            streams[2] = (byte)(seq & 0xff);
            streams[3] = (byte)0xa0;
            streams[4] = 0x12;
            streams[5] = BYTE_DATA_TYPE_IMPACTTHRESHOLD;
            streams[6] = 0x0F;
            byte[] posParamsStream = getImpactThresholdParamsStream(threshold);
            posParamsStream.CopyTo(streams, OFFSET_PARAMS_IMPACTTHRESHOLD);
            // The parameters must be copied in before this step, because byte 13 is the value
            // ByteUtils.GetParity returns when given the buffer and the count 13.
            streams[13] = ByteUtils.GetParity(streams, 13);
            streams[14] = 0xfe;

            return streams;
        }

        public static byte[] getImpactThresholdParamsStream(int threshold)
        {
            byte[] paramsStream = new byte[LEN_PARAMS_IMPACTTHRESHOLD];

            paramsStream[5] = 0;
            paramsStream[4] = 0;
            // The threshold is written low byte first into bytes 0 to 3, and bytes 4 and 5 stay
            // zero. For example, 300 (0x12C) gives 2C 01 00 00 00 00.
            paramsStream[3] = (byte)((threshold >> 24) & 0xff);
            paramsStream[2] = (byte)((threshold >> 16) & 0xff);
            paramsStream[1] = (byte)((threshold >> 8) & 0xff);
            paramsStream[0] = (byte)((threshold) & 0xff);

            return paramsStream;
        }
    }
}
