using System.Collections.Generic;
using System.Linq;
using Com.Torvafen.PNSerialPort;
using Xunit;

namespace zalroVexPro.Tests
{
    public class HubFrameTests
    {
        [Fact]
        public void DecoderFindsAFrameAsksForMoreBytesAndRejectsABadParity()
        {
            // A hub response after two stray bytes; its parity 0xEA is the XOR of the bytes before it.
            List<byte> buffer = new List<byte> { 0x00, 0x33, 0xFD, 0x02, 0x05, 0xB0, 0xA0, 0x01, 0x00, 0x01, 0x00, 0x00, 0x00, 0xEA, 0xFE };

            int start = PNSerialPortFrame_Base.getValidFrameStart(buffer, 0);
            Assert.Equal(2, start);
            Assert.Equal(13, PNSerialPortFrame_Base.getValidFrameLen(buffer, start));
            Assert.Equal(PNSerialPortFrame_Base.FRAME_VALIDATION_RESULT_NA, PNSerialPortFrame_Base.getValidFrameLen(buffer.GetRange(0, 12), start));

            buffer[13] = 0xEB;
            Assert.Equal(PNSerialPortFrame_Base.FRAME_VALIDATION_RESULT_INVALID, PNSerialPortFrame_Base.getValidFrameLen(buffer, start));
        }

        [Fact]
        public void HubCommandFrameHasTheLayoutTheDecoderAccepts()
        {
            byte[] frame = PNSerialPortFrame_Command.getHubCommandStream(0x117, PNSerialPortFrame_Command.BYTE_COMMAND_TYPE_QUERY, new byte[] { 1, 2, 3, 4, 5 });

            Assert.Equal(new byte[] { 0xFD, 0x01, 0x17, 0xA0, 0xB0, 0x02, 1, 2, 3, 4, 5 }, frame.Take(11));
            Assert.Equal(0xFE, frame[12]);
            Assert.Equal(13, PNSerialPortFrame_Base.getValidFrameLen(new List<byte>(frame), 0));
        }
    }
}
