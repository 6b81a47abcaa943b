/*
 * Checks BlocklinkFrame byte for byte, both building a read request and checking a response's
 * checksum, and feeds the same calibration frames to the app's Blocklink_Master in
 * UpsControl.Communication.BlockLink and to the library's, which must agree.
 */
using System.Linq;
using Communication;
using Xunit;

namespace UpsControl.Tests
{
    public class CommunicationFrameTests
    {
        /// <summary>
        /// IsRxBufferValid takes a string; each byte becomes the char of the same code.
        /// </summary>
        private static string Chars(params byte[] bytes) => new string(bytes.Select(b => (char)b).ToArray());

        [Fact]
        public void PrepareFrame_BuildsReadRequestForTwoIndexes()
        {
            BlocklinkFrame frame = new BlocklinkFrame();
            frame.transfer.buffer.handler_is_finished = true;
            frame.transfer.buffer.temp.slaveID = 0x01;
            // Each index goes in as two bytes, high first, so two indexes give the payload count
            // 04.
            frame.PrepareFrameBody_Index(frame.transfer.buffer.temp.pos, 0x0064);
            frame.PrepareFrameBody_Index(frame.transfer.buffer.temp.pos, 0x0065);

            frame.Blocklink_Prepare_Frame();

            // AB^CD^01^00^00^04^00^64^00^65 = 62
            Assert.Equal(new byte[] { 0xAB, 0xCD, 0x01, 0x00, 0x00, 0x04, 0x00, 0x64, 0x00, 0x65, 0x62, 0x0D, 0x0A },
                frame.transfer.buffer.tx.frame);
            // Preparing the frame also marks it ready to send.
            Assert.True(frame.transfer.buffer.ready_to_send);
        }

        /// <summary>
        /// DEVICE_CALIBRATION_VALUES (0x0057) followed by 16 words, as the decoders get it: pos on
        /// the index's low byte.
        /// </summary>
        private static byte[] CalibrationFrame(params ushort[] words) =>
            new byte[] { 0x00, 0x57 }.Concat(words.SelectMany(w => new[] { (byte)(w >> 8), (byte)w })).ToArray();

        [Fact]
        public void CalibrationValues_CollectTheSequenceAfterTheLastStartMarkerAcrossFrames()
        {
            ushort[] values = Enumerable.Range(100, 16).Select(v => (ushort)v).ToArray();
            // Two words of an older sequence, the start marker in mid frame, values, end marker.
            byte[] first = CalibrationFrame(new ushort[] { 5, 6, 0xAAAA }.Concat(values.Take(13)).ToArray());
            // The last three values, the end marker 0xBBBB and twelve 0xFFFF fill words, 16 words
            // like the first frame.
            byte[] second = CalibrationFrame(values.Skip(13).Concat(new ushort[] { 0xBBBB }).Concat(Enumerable.Repeat((ushort)0xFFFF, 12)).ToArray());
            // A third frame opens a new sequence with a marker but holds only 15 values.
            byte[] next = CalibrationFrame(new ushort[] { 0xAAAA }.Concat(values.Take(15)).ToArray());
            try
            {
                foreach (byte[] frame in new[] { first, second, next })
                {
                    // calibration is static in each class, so what each decoder collects carries
                    // from one frame to the next.
                    UpsControl.Communication.BlockLink.Blocklink_Master.CalibrationValues(frame, new UpsControl.Communication.BlockLink.Blocklink_Master.Kennung { pos = 1 }, 15);
                    Blocklink_Master.CalibrationValues(frame, new Blocklink_Master.Kennung { pos = 1 }, 15);
                }

                var app = UpsControl.Communication.BlockLink.Blocklink_Master.calibration;
                // Only the 16 values may count: not the words before the first marker, the fill
                // after the end marker, nor the third frame.
                Assert.Equal(values, app.val.Take(app.pos));
                Assert.Equal(values, Blocklink_Master.calibration.val.Take(Blocklink_Master.calibration.pos));
            }
            finally
            {
                // Resets the static state so later tests start from an empty sequence.
                UpsControl.Communication.BlockLink.Blocklink_Master.calibration = default;
                Blocklink_Master.calibration = default;
            }
        }

        [Fact]
        public void IsRxBufferValid_ChecksTheXorChecksum()
        {
            BlocklinkFrame frame = new BlocklinkFrame();

            // DC^BA^01^00^00^04^00^64^09^60 = 6E
            Assert.True(frame.IsRxBufferValid(Chars(0xDC, 0xBA, 0x01, 0x00, 0x00, 0x04, 0x00, 0x64, 0x09, 0x60, 0x6E, 0x0D, 0x0A)));
            // A checksum one off is enough to reject the frame.
            Assert.False(frame.IsRxBufferValid(Chars(0xDC, 0xBA, 0x01, 0x00, 0x00, 0x04, 0x00, 0x64, 0x09, 0x60, 0x6F, 0x0D, 0x0A)));
        }
    }
}
