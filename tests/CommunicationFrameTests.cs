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

        [Fact]
        public void FrameDecoder_ReadsEachValueWithItsReadWidth()
        {
            Blocklink_Master master = new Blocklink_Master();
            Blocklink_Master.DataDecoder decoder = new Blocklink_Master.DataDecoder
            {
                // DEVICE_ID (read width 4) = 300, INPUT_VOLTAGE (read width 2) = 2400
                frame = Chars(0xDC, 0xBA, 0x01, 0x00, 0x00, 0x0A, 0x00, 0x01, 0x00, 0x00, 0x01, 0x2C,
                              0x00, 0x64, 0x09, 0x60, 0x4C, 0x0D, 0x0A)
            };

            decoder = master.FrameDecoder(decoder);

            Assert.Equal(0xDCBA, decoder.startVal);
            Assert.Equal(2, decoder.indexPos);
            Assert.Equal(new ushort[] { 0x0001, 0x0064 }, decoder.indexVal.Take(2));
            Assert.Equal(new uint[] { 300, 2400 }, decoder.dataVal.Take(2));
        }
    }
}
