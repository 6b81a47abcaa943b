/*
 * Checks that two serial receive framers, the app's Blocklink_Comport and the library's, cut a
 * byte stream into whole answers even when a read ends in the middle of a frame. A SocatPair links
 * the device end, opened here as a plain SerialPort, to the app end that the framer under test
 * opens. Each test collects the framed answers from AllDataReceivedEvent into a BlockingCollection
 * and compares them with the same 13-byte answer.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;
using Xunit;

namespace UpsControl.Tests
{
    /// <summary>
    /// The receive framers of the app and of the library on a socat pty pair, fed by hand from
    /// the device's end.
    /// </summary>
    public class ReceiveFramingTests : IDisposable
    {
        // DC BA 01 00 00 04 | 0064 0960 | 6E 0D 0A: INPUT_VOLTAGE = 24.0 V
        private static readonly byte[] Answer = { 0xDC, 0xBA, 0x01, 0x00, 0x00, 0x04, 0x00, 0x64, 0x09, 0x60, 0x6E, 0x0D, 0x0A };

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own pty pair and
        /// device port.
        /// </summary>
        private readonly SocatPair pair = SocatPair.Start();
        private readonly SerialPort device;

        public ReceiveFramingTests()
        {
            this.device = new SerialPort(this.pair.Device, 115200, Parity.None, 8, StopBits.One);
            this.device.Open();
        }

        public void Dispose()
        {
            this.device.Dispose();
            this.pair.Dispose();
        }

        /// <summary>
        /// An answer and the start of the next one in one read, then the rest of the next one.
        /// </summary>
        private void AssertBothAnswersArrive(BlockingCollection<byte[]> received)
        {
            // Writes 16 bytes, the 13-byte answer followed by its first 3 bytes; the framer must
            // emit the whole first answer and hold DC BA 01 back as the start of the next one.
            this.device.Write(Answer.Concat(Answer.Take(3)).ToArray(), 0, Answer.Length + 3);
            Assert.True(received.TryTake(out byte[] frame, 3000), "first answer lost");
            Assert.Equal(Answer, frame);

            // Sends the remaining 10 bytes, which together with the 3 held back must form a second
            // identical answer; each TryTake waits up to 3000 ms before the test fails.
            this.device.Write(Answer, 3, Answer.Length - 3);
            Assert.True(received.TryTake(out frame, 3000), "second answer lost");
            Assert.Equal(Answer, frame);
        }

        [Fact]
        public void App_AnswerFollowedByTheNextOnesStart_BothArrive()
        {
            var comport = new UpsControl.Communication.BlockLink.Blocklink_Comport
            {
                comPortNum = this.pair.App, baudRate = 115200, dataBits = 8, stopBits = StopBits.One, parityBits = Parity.None
            };
            var received = new BlockingCollection<byte[]>();
            comport.AllDataReceivedEvent += frame => received.Add(frame);
            // Close_comPort runs in finally, so the pty end is released even when an assert fails.
            Assert.True(comport.Open_comPort());
            try
            {
                this.AssertBothAnswersArrive(received);
            }
            finally
            {
                comport.Close_comPort();
            }
        }

        [Fact]
        public void Library_AnswerFollowedByTheNextOnesStart_BothArrive()
        {
            var comport = new global::Communication.Blocklink_Comport
            {
                comPortNum = this.pair.App, baudRate = 115200, dataBits = 8, stopBits = StopBits.One, parityBits = Parity.None
            };
            var received = new BlockingCollection<byte[]>();
            // The library's frame elements are cast to bytes one by one so the shared byte
            // comparison can be used.
            comport.AllDataReceivedEvent += frame => received.Add(frame.Select(c => (byte)c).ToArray());
            Assert.True(comport.Open_comPort());
            try
            {
                this.AssertBothAnswersArrive(received);
            }
            finally
            {
                comport.Close_comPort();
            }
        }
    }
}
