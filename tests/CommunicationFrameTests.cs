using System.Linq;
using Communication;
using Xunit;

namespace UpsControl.Tests
{
    public class CommunicationFrameTests
    {
        private static string Chars(params byte[] bytes) => new string(bytes.Select(b => (char)b).ToArray());

        [Fact]
        public void PrepareFrame_BuildsReadRequestForTwoIndexes()
        {
            BlocklinkFrame frame = new BlocklinkFrame();
            frame.transfer.buffer.handler_is_finished = true;
            frame.transfer.buffer.temp.slaveID = 0x01;
            frame.PrepareFrameBody_Index(frame.transfer.buffer.temp.pos, 0x0064);
            frame.PrepareFrameBody_Index(frame.transfer.buffer.temp.pos, 0x0065);

            frame.Blocklink_Prepare_Frame();

            // AB^CD^01^00^00^04^00^64^00^65 = 62
            Assert.Equal(new byte[] { 0xAB, 0xCD, 0x01, 0x00, 0x00, 0x04, 0x00, 0x64, 0x00, 0x65, 0x62, 0x0D, 0x0A },
                frame.transfer.buffer.tx.frame);
            Assert.True(frame.transfer.buffer.ready_to_send);
        }

        [Fact]
        public void IsRxBufferValid_ChecksTheXorChecksum()
        {
            BlocklinkFrame frame = new BlocklinkFrame();

            // DC^BA^01^00^00^04^00^64^09^60 = 6E
            Assert.True(frame.IsRxBufferValid(Chars(0xDC, 0xBA, 0x01, 0x00, 0x00, 0x04, 0x00, 0x64, 0x09, 0x60, 0x6E, 0x0D, 0x0A)));
            Assert.False(frame.IsRxBufferValid(Chars(0xDC, 0xBA, 0x01, 0x00, 0x00, 0x04, 0x00, 0x64, 0x09, 0x60, 0x6F, 0x0D, 0x0A)));
        }
    }
}
