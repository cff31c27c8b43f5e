/*
 * Extracts one sensor's compass calibration values from a received frame whose type byte is 0x04
 * and whose byte at offset 5 is 0x08.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Torvafen.Utils;

namespace Com.Torvafen.PNSerialPort
{
    public class CompassCaliData{
        public int sensorID;
        public Int16 x;
        public Int16 y;
        public Int16 z;
    }
    public class PNSerialPortFrame_CompassCaliInfo:PNSerialPortFrame_Base
    {
        public PNSerialPortFrame_CompassCaliInfo():base()
        {
        }

        public static readonly byte BYTE_FRAME_TYPE_COMPASS_CALI_INFO = 0x04;
        public static readonly byte BYTE_DATA_TYPE_COMPASS_CALI_INFO = 0x08;

        public static readonly int OFFSET_DATA_TYPE = 5;
        public static readonly int OFFSET_DATA_LEN = 6;

        private static bool isCompassResultFrame(List<byte> data,int start,int len)
        {
            if (PNSerialPortFrame_Base.getValidFrameType(data,start) == BYTE_FRAME_TYPE_COMPASS_CALI_INFO )
            {
                return data[start+OFFSET_DATA_TYPE] == BYTE_DATA_TYPE_COMPASS_CALI_INFO;
            }
            return false;
        }
        /// <summary>
        /// The sensor id comes from byte 3, the sender offset, and x, y and z from the Int16 pairs
        /// at 7, 9 and 11, read by BitConverter in the machine's byte order. A frame that does not
        /// match still returns an object, with every field zero. data must hold len bytes from
        /// start, or GetRange throws.
        /// </summary>
        public static CompassCaliData getCommandCompassCaliResult(List<byte> data, int start, int len)
        {
            CompassCaliData ccd = new CompassCaliData() ; 
            byte[] d = data.GetRange(start,len).ToArray() ; 
            if (isCompassResultFrame(data, start,len))
            {
                ccd.sensorID = d[3];
                ccd.x = BitConverter.ToInt16(d,7);
                ccd.y = BitConverter.ToInt16(d, 9);
                ccd.z = BitConverter.ToInt16(d, 11);
                
            }
            return ccd;
        }
    }
}
