/*
 * Builds outgoing frames in the layout PNSerialPortFrame_Base parses: start byte, type, sequence,
 * addressing, payload, a parity byte from ByteUtils.GetParity, and the end byte. Only the low
 * eight bits of seq go into command frames, so sequence 256 is sent as 0.
 */
using System;
using System.Collections.Generic;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
	public class PNSerialPortFrame_Command : PNSerialPortFrame_Base
	{
		public const byte BYTE_COMMAND_TYPE_SYSTEM =0x01;
		public const byte BYTE_COMMAND_TYPE_QUERY =0x02;
		public const byte BYTE_COMMAND_TYPE_CONFIG =0x03;


		private byte senderId;
		private byte receiverId;
		private byte commandType;
		private byte[] commandParams;


        public PNSerialPortFrame_Command()
        {
        }

        public static byte[] getCommandStream(int seq,byte src,byte dest, byte cmdType, byte[] cmdParams)
        {
            // Frame length is 8 plus the parameter count, so 5 parameter bytes give 13, the fixed
            // LEN_FRAME_TYPE_COMMAND that getValidFrameLen expects for this type.
            byte[] ret = new byte[8 + cmdParams.Length];
            ret[0] = BYTE_FRAME_START;
            ret[1] = PNSerialPortFrame_Base.BYTE_FRAME_TYPE_COMMAND;
            ret[2] = (byte)(seq & 0x00FF);
            ret[3] = src;
            ret[4] = dest;
            ret[5] = cmdType;
            cmdParams.CopyTo(ret, 6);

            ret[6 + cmdParams.Length] = ByteUtils.GetParity(ret, 6+cmdParams.Length);
            ret[7 + cmdParams.Length] = PNSerialPortFrame_Base.BYTE_FRAME_END;
            return ret;
        }

        public static byte[] getFirmwareDataStream(int seq, byte src, byte dest, byte cmdType, byte[] cmdParams)
        {
            // Here the sequence takes two bytes, low at 2 and high at 3, so sender and receiver
            // move to offsets 4 and 5 and no command-type byte is written; seq 0x1234 gives 0x34
            // then 0x12.
            byte[] ret = new byte[8 + cmdParams.Length];
            ret[0] = BYTE_FRAME_START;
            ret[1] = PNSerialPortFrame_Base.BYTE_FRAME_FIREWARE_DATA;
            ret[2] = (byte)(seq & 0x00FF);
            ret[3] = (byte)((seq & 0xFF00)>>8);
            ret[4] = src;
            ret[5] = dest;
            cmdParams.CopyTo(ret, 6);

            ret[6 + cmdParams.Length] = ByteUtils.GetParity(ret, 6 + cmdParams.Length);
            ret[7 + cmdParams.Length] = PNSerialPortFrame_Base.BYTE_FRAME_END;
            return ret;
        }

        public static byte[] getHubCommandStream(int seq, byte cmdType, byte[] cmdParams)
        {
            // Fixes the sender to BYTE_DEVICE_HOST and the receiver to BYTE_DEVICE_HUB.
            return PNSerialPortFrame_Command.getCommandStream(seq, PNSerialPortFrame_Base.BYTE_DEVICE_HOST, PNSerialPortFrame_Base.BYTE_DEVICE_HUB, cmdType, cmdParams);
        }

        public static byte[] getCompassSetCalibrationDataStream(int seq, byte src, byte dest, byte cmdType, byte[] cmdParams)
        {
            // Length is 9 plus the parameter count and is stored in byte 6, the offset
            // getValidFrameLen reads for BYTE_FRAME_TYPE_DATA_LONG_D; 4 parameter bytes give 13.
            // The byte cast keeps only the low eight bits, so totals above 255 do not round-trip.
            byte[] ret = new byte[9 + cmdParams.Length];
            ret[0] = BYTE_FRAME_START;
            ret[1] = PNSerialPortFrame_Base.BYTE_FRAME_TYPE_DATA_LONG_D;
            ret[2] = (byte)(seq & 0x00FF);
            ret[3] = src;
            ret[4] = dest;
            ret[5] = cmdType;
            ret[6] = (byte)ret.Length;
            cmdParams.CopyTo(ret, 7);

            ret[7 + cmdParams.Length] = ByteUtils.GetParity(ret, 7 + cmdParams.Length);
            ret[8 + cmdParams.Length] = PNSerialPortFrame_Base.BYTE_FRAME_END;
            return ret;
        }
	}
}
