using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Communication;
using Stubs;
using Xunit;

namespace UpsControl.Tests
{
    /// <summary>
    /// The Communication library over a real serial port (a socat pty pair) against the UPS stand-in.
    /// </summary>
    public class CommunicationStandInTests : IDisposable
    {
        private readonly SocatPair pair = SocatPair.Start();
        private readonly UpsDeviceStandIn device;
        private readonly Blocklink_Master master = new Blocklink_Master();
        /// <summary>
        /// Auto-reset, so each wait takes one answer.
        /// </summary>
        private readonly AutoResetEvent answered = new AutoResetEvent(false);
        private Dictionary<string, uint> values;

        public CommunicationStandInTests()
        {
            this.device = new UpsDeviceStandIn(this.pair.Device, 4711, new uint[0]);
            this.device.Start();
            // Replaces values on each answer; only the first indexPos entries of the arrays belong
            // to it.
            this.master.NewDataReceivedEvent += (Blocklink_Master.DataDecoder data) =>
            {
                this.values = new Dictionary<string, uint>();
                for (int i = 0; i < data.indexPos; i++)
                {
                    this.values[this.master.GetIndexName(data.indexVal[i])] = data.dataVal[i];
                }
                this.answered.Set();
            };
            this.master.SetComporNum(this.pair.App);
            this.master.SetBaudrate(115200);
            this.master.SetDataBits(8);
            this.master.SetStopBits(StopBits.One);
            this.master.SetParity(Parity.None);
            Assert.True(this.master.OpenComport());
            this.master.SetDeviceAdr(1);
        }

        public void Dispose()
        {
            this.master.CloseComport();
            this.device.Stop();
            this.pair.Dispose();
        }

        private Dictionary<string, uint> Exchange(params string[] names)
        {
            this.master.indexText = names;
            // On an open port OpenComport only marks the link ready for the next frame.
            this.master.OpenComport();
            Assert.NotNull(this.master.SendNewData());
            // The split answer in the last test adds a 100 ms pause, well inside 3 s.
            Assert.True(this.answered.WaitOne(3000), "no answer");
            return this.values;
        }

        [Fact]
        public void Read_ReturnsTheDevicesValues()
        {
            Dictionary<string, uint> read = this.Exchange("DEVICE_ID", "DEVICE_FW", "INPUT_VOLTAGE", "EVENT_MESSAGE");

            Assert.Equal(new Dictionary<string, uint> { { "DEVICE_ID", 4711 }, { "DEVICE_FW", 123 }, { "INPUT_VOLTAGE", 2400 }, { "EVENT_MESSAGE", 1 } }, read);
        }

        [Fact]
        public void Write_ThenRead_ReturnsTheWrittenValue()
        {
            this.master.configByte1 = BlocklinkDefines.CONFIG_WRITE;
            this.master.writeCmd = true;
            this.master.writeValue[0] = 45;
            this.Exchange("MAX_BUFFER_TIME", null, null, null);
            // Back to reading, or the second exchange would write again.
            this.master.configByte1 = 0;
            this.master.writeCmd = false;

            Assert.Equal(45u, this.Exchange("MAX_BUFFER_TIME", null, null, null)["MAX_BUFFER_TIME"]);
        }

        [Fact]
        public void Read_AnswerWithItsLastByteApart_StillArrives()
        {
            // The last byte comes 100 ms later, so the master must join an answer that arrives in
            // two reads.
            this.device.splitAnswer = true;

            Assert.Equal(2400u, this.Exchange("INPUT_VOLTAGE", null, null, null)["INPUT_VOLTAGE"]);
        }
    }
}
