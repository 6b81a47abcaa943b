using System;
using System.Threading;
using Stubs;
using UpsControl.Communication;
using Xunit;

namespace UpsControl.Tests
{
    /// <summary>
    /// The app's polling (UpsCommunication) over a socat pty pair against the UPS stand-in, joined
    /// as MainWindow joins it: one instance, UpsCommunicationInit, and the 100 ms loop's copy of the
    /// error counter and watchdog call.
    /// </summary>
    public class UpsCommunicationEndToEndTests : IDisposable
    {
        private readonly SocatPair pair = SocatPair.Start();
        private readonly UpsDeviceStandIn device;
        private readonly UpsCommunication upsCommunication = new UpsCommunication();
        private readonly Timer visuTimer;

        public UpsCommunicationEndToEndTests()
        {
            // Each answer's last byte comes separately, as on a slow line.
            this.device = new UpsDeviceStandIn(this.pair.Device, 1, new uint[] { 101, 102 }) { splitAnswer = true };
            this.device.Start();
            Config.comPort = this.pair.App;

            this.upsCommunication.UpsCommunicationInit();
            this.visuTimer = new Timer(_ =>
            {
                VisuBuffer.comPortError = this.upsCommunication.comPortError;
                this.upsCommunication.UpsCommunicationStatus();
            }, null, 100, 100);
        }

        public void Dispose()
        {
            this.visuTimer.Dispose();
            this.upsCommunication.UpsCommunicationDeinit();
            this.device.Stop();
            this.pair.Dispose();
            Config.comPort = string.Empty;
            Config.specialistMode = false;
            VisuBuffer.fwUpdate_isRunning = false;
            UpsCommunication.allow_sendNewParameter = false;
            SendToDevice.newCmd.Clear();
            SendToDevice.newValue.Clear();
            SendToDevice.configByte1 = 0;
            Parameters.ToBackup.Clear();
            ReceiveFromDevice.ClearData();
            VisuBuffer.ResetVisu();
        }

        [Fact]
        public void PollsTheDeviceWritesParametersAndClearsTheDataWhenItStops()
        {
            OutsideHelpersTests.WaitFor(() => UpsCommunication.allow_sendNewParameter && ReceiveFromDevice.id[2].intVal == 102, 10);

            Assert.Equal(Block_UpsDevices.GetDeviceInfo(1, Block_UpsDevices.DEVICE_NAME), ReceiveFromDevice.id[0].textVal);
            Assert.Equal((2400u, 2390u, 235u, 1u), (ReceiveFromDevice.uin.intVal, ReceiveFromDevice.uout.intVal,
                ReceiveFromDevice.temperatur[0].intVal, ReceiveFromDevice.eventMessage.intVal));
            Assert.Equal((30u, 100u, 15u), (ReceiveFromDevice.maxBufferTime.intVal, ReceiveFromDevice.maxLifeTime[0].intVal,
                ReceiveFromDevice.remainingCoolDownTime.intVal));
            Assert.Equal(Block_UpsDevices.GetSubDeviceInfo(101, Block_UpsDevices.DEVICE_NAME), ReceiveFromDevice.id[1].textVal);
            int answers = this.device.answers;
            int rx = this.upsCommunication.rx;
            Assert.InRange(rx, answers - 1, answers);

            // As the parameter page does it, the first write after start included.
            Config.specialistMode = true;
            TxPrepare.SetMaxBufferTime("45");
            OutsideHelpersTests.WaitFor(() => this.device.Value(0, "MAX_BUFFER_TIME") == 45, 5);

            // Without specialist or develop mode nothing is sent, and the device's value is read back.
            Config.specialistMode = false;
            TxPrepare.SetMaxBufferTime("50");
            Thread.Sleep(1500);
            Assert.Equal(45u, this.device.Value(0, "MAX_BUFFER_TIME"));
            Assert.Equal(45u, ReceiveFromDevice.maxBufferTime.intVal);

            this.device.Stop();
            OutsideHelpersTests.WaitFor(() => string.IsNullOrEmpty(ReceiveFromDevice.id[0].textVal), 10);
            Assert.Equal(0u, ReceiveFromDevice.uin.intVal);
            this.device.Start();
        }

        [Fact]
        public void FirmwareFlashing_KeepsTheLinkOffUntilItEnds()
        {
            OutsideHelpersTests.WaitFor(() => this.upsCommunication.rx > 0, 10);
            // Silent first: an answer reaching the closed pty end would stay there, unlike on a real port.
            this.device.Stop();
            Thread.Sleep(300);

            // As Run_fwUpdate after the device's go: flashing, and the link switched off.
            VisuBuffer.fwUpdate_isRunning = true;
            this.upsCommunication.UpsCommunicationDeinit();
            Thread.Sleep(100);
            int tx = this.upsCommunication.tx;
            Thread.Sleep(2000);
            Assert.Equal(tx, this.upsCommunication.tx);

            VisuBuffer.fwUpdate_isRunning = false;
            OutsideHelpersTests.WaitFor(() => this.upsCommunication.tx > tx, 5);
        }
    }
}
