/*
 * Wire-format constants and parsing helpers for framed serial messages that begin with 0xFD and
 * end with 0xFE. A frame carries its type at offset 1, a sequence byte at 2, sender and receiver
 * device bytes at 3 and 4, and a parity byte just before the end byte. Callers scan a receive
 * buffer with getValidFrameStart and ask getValidFrameLen whether a complete, intact frame starts
 * there. Only then should they read header fields with the getValidFrame accessors, which do no
 * checking of their own. Most types have a fixed length; the two long data types carry theirs in
 * the byte at offset 6.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class PNSerialPortFrame_Base
    {

        public const  byte BYTE_FRAME_START      = 0xFD;
        public const  byte BYTE_FRAME_END        = 0xFE;

        public const int OFFSET_FRAME_TYPE              = 1;
        public const int OFFSET_FRAME_SEQ               = 2;
        public const  byte BYTE_FRAME_TYPE_COMMAND       = 0x01;
        public  const  int LEN_FRAME_TYPE_COMMAND        = 13;
        public  const  byte BYTE_FRAME_TYPE_RESPONSE      = 0x02;
        public  const  int LEN_FRAME_TYPE_RESPONSE       = 13;
        public  const  byte BYTE_FRAME_TYPE_RESULT       = 0x03;
        public  const  int LEN_FRAME_TYPE_RESULT        = 13;
        public  const  byte BYTE_FRAME_TYPE_DATA_LONG_U  = 0x04;
        /// <summary>
        /// For long frames the byte at this offset is the total frame length, start and end bytes
        /// included.
        /// </summary>
        public  const  int OFFSET_FRAME_LEN_TYPE_DATA_LONG_U = 6;
        public  const  byte BYTE_FRAME_TYPE_DATA_LONG_D  = 0x0A;
        public  const  int OFFSET_FRAME_LEN_TYPE_DATA_LONG_D = 6;
        public  const  byte BYTE_FRAME_TYPE_DATA_SHORT   = 0x05;
        public  const  int LEN_FRAME_TYPE_DATA_SHORT    = 23;
        public  const byte BYTE_FRAME_FIREWARE_DATA      = 0x07;
        public  const byte BYTE_FRAME_TYPE_DATA_REALTIME      = 0x09; 
        public  const int LEN_FRAME_TYPE_DATA_REALTIME       = 37;
        public  const byte BYTE_FRAME_TYPE_DATA_TRIGGERED     = 0x32; 
        public  const int LEN_FRAME_TYPE_DATA_TRIGGERED      = 37;
        public  const byte BYTE_FRAME_TYPE_DATA_BUFFERED      = 0x33;
        public  const int LEN_FRAME_TYPE_DATA_BUFFERED       = 37;
        public  const byte BYTE_FRAME_TYPE_ALARM         = 0x06;
        public  const int  LEN_FRAME_TYPE_ALARM           = 13;

        /// <summary>
        /// Smallest length getValidFrameLen accepts; before it even looks at the type, it also
        /// needs more than MIN_FRAME_LENGTH bytes from start.
        /// </summary>
        public  const int MIN_FRAME_LENGTH            = 5;

        /// <summary>
        /// Returned by getValidFrameLen when more bytes are needed (NA) or the bytes at start
        /// cannot be a frame (INVALID); both are negative, so any positive result is a length.
        /// </summary>
        public  const int FRAME_VALIDATION_RESULT_NA     = -1;
        public  const int FRAME_VALIDATION_RESULT_INVALID = -2;
        public  const int OFFSET_DEVICE_FROM           = 3;
        public  const int OFFSET_DEVICE_TO             = 4;
        public  const byte BYTE_DEVICE_HOST     = 0xA0;
        public  const byte BYTE_DEVICE_HUB      = 0xB0;
        public  const byte BYTE_DEVICE_SENSOR_CLUB = 0x12;
        public  const byte BYTE_COMMAND_TYPE_COMPASS_CALI = 0x0b;

        private byte frameType;
        private int frameSeq;
        private int frameLength;


        public PNSerialPortFrame_Base()
        {
        }

        public PNSerialPortFrame_Base(byte type, int seq, int len)
        {
            frameType = type;
            frameSeq = seq;
            frameLength = len;
        }

        public static int getValidFrameStart(List<byte> buffer,int offset)
        {
          // Returns -1 when no start byte occurs at or after offset.
          return  buffer.IndexOf((byte)BYTE_FRAME_START, offset);      
        }

        /// <summary>
        /// Returns the frame length, NA (-1) or INVALID (-2); start must be a valid index because
        /// buffer[start] is read first. For a command frame at start 0 in a 13-byte buffer the
        /// length is 13, and the frame is complete because 0 + 13 does not exceed 13. It is
        /// accepted only if byte 12 is 0xFE and byte 11 matches ByteUtils.GetParity. With only 10
        /// bytes buffered, the result is NA.
        /// </summary>
        public  static int getValidFrameLen(List<byte> buffer, int start)
        {
            if (buffer[start] != PNSerialPortFrame_Base.BYTE_FRAME_START)
            {
                return FRAME_VALIDATION_RESULT_INVALID;
            }

            // With six or fewer bytes from start the header is incomplete; start 2 in a 7-byte
            // buffer gives 7 >= 7 and NA.
            if (start + MIN_FRAME_LENGTH >= buffer.Count)
            {
                return FRAME_VALIDATION_RESULT_NA;
            }

            int out_validLength = FRAME_VALIDATION_RESULT_INVALID;
            byte frameType = buffer[start + OFFSET_FRAME_TYPE];
            if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_ALARM)
            {
                out_validLength = LEN_FRAME_TYPE_ALARM;
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_COMMAND)
            {
                out_validLength = LEN_FRAME_TYPE_COMMAND;
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_LONG_U)
            {
                // The length byte at offset 6 must be present and followed by at least one more
                // byte, which needs at least eight bytes from start; otherwise more data is
                // awaited.
                if (start + OFFSET_FRAME_LEN_TYPE_DATA_LONG_U >= buffer.Count - 1)
                {
                    out_validLength = FRAME_VALIDATION_RESULT_NA;
                }
                else
                {
                    out_validLength = 0xFF & buffer[start + OFFSET_FRAME_LEN_TYPE_DATA_LONG_U];
                }
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_LONG_D)
            {
                if (start + OFFSET_FRAME_LEN_TYPE_DATA_LONG_D >= buffer.Count - 1)
                {
                    out_validLength = FRAME_VALIDATION_RESULT_NA;
                }
                else
                {
                    out_validLength = 0xFF & buffer[start + OFFSET_FRAME_LEN_TYPE_DATA_LONG_D];
                }
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_SHORT)
            {
                out_validLength = LEN_FRAME_TYPE_DATA_SHORT;
            }

            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_REALTIME)
            {
                out_validLength = LEN_FRAME_TYPE_DATA_REALTIME;
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_TRIGGERED)
            {
                out_validLength = LEN_FRAME_TYPE_DATA_TRIGGERED;
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_BUFFERED)
            {
                out_validLength = LEN_FRAME_TYPE_DATA_BUFFERED;
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_RESPONSE)
            {
                out_validLength = LEN_FRAME_TYPE_RESPONSE;
            }
            else if (frameType == PNSerialPortFrame_Base.BYTE_FRAME_TYPE_RESULT)
            {
                out_validLength = LEN_FRAME_TYPE_RESULT;
            }

            // An unknown type leaves INVALID (-2), which passes this check because start - 2 never
            // exceeds Count, and is rejected by the next one.
            if (out_validLength == FRAME_VALIDATION_RESULT_NA || start + out_validLength > buffer.Count)
            {
                return FRAME_VALIDATION_RESULT_NA;
            }
            // A long frame whose length byte is below 5 is rejected here, so the end and parity
            // lookups below never reach before start + 3.
            if (out_validLength == FRAME_VALIDATION_RESULT_INVALID || out_validLength < MIN_FRAME_LENGTH || buffer[start + out_validLength - 1] != PNSerialPortFrame_Base.BYTE_FRAME_END)
            {
                return FRAME_VALIDATION_RESULT_INVALID;
            }
            if (buffer[start + out_validLength - 2] != ByteUtils.GetParity(buffer, start, out_validLength-2)){
                return FRAME_VALIDATION_RESULT_INVALID;
            }
            return out_validLength;
        }
        /// <summary>
        /// These accessors read fixed header offsets with no bounds or validity checks, so they
        /// belong after getValidFrameLen has returned a positive length.
        /// </summary>
        public static byte getValidFrameType(List<byte> buffer, int start)
        {
           return buffer[start + OFFSET_FRAME_TYPE];
        }
        public static byte getValidFrameSender(List<byte> buffer, int start)
        {
            return buffer[start+OFFSET_DEVICE_FROM];
        }
        public static byte getValidFrameReceiver(List<byte> buffer, int start)
        {
            return buffer[start + OFFSET_DEVICE_TO];
        }
        public static byte getValidFrameSeq(List<byte> buffer, int start)
        {
            return buffer[start + OFFSET_FRAME_SEQ];
        }
    }
}
