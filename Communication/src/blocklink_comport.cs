using System;
using System.IO.Ports;
using System.Text;

namespace Communication
{
    /// <summary>
    /// Raised with one complete frame, from header through CR LF, one char per byte.
    /// </summary>
    public delegate void RxCompleted(string dataIN);

    /// <summary>
    /// Collects serial bytes into one frame and raises AllDataReceivedEvent only once the frame has
    /// a known start byte, a complete length and the CR LF trailer.
    /// </summary>
    public class Blocklink_Comport
    {
        public event RxCompleted AllDataReceivedEvent;

        public int baudRate;
        private string dataIN = "";
        public int dataBits;
        public string comPortNum = "";
        public SerialPort comPort = new SerialPort();
        public StopBits stopBits;
        public Parity parityBits;

        private readonly object _rxLock = new object();

        public Blocklink_Comport(){
            this.comPort.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
        }

        public bool Open_comPort()
        {
            if (this.comPort.IsOpen)
            {
                return true;
            }

            if (this.comPortNum.Length < 4)
            {
                return false;
            }

            this.comPort.PortName = this.comPortNum;
            this.comPort.BaudRate = this.baudRate;
            this.comPort.DataBits = this.dataBits;
            this.comPort.StopBits = this.stopBits;
            this.comPort.Parity = this.parityBits;
            // Code page 28591 maps each byte 0x00 to 0xFF to the char of the same value, so binary
            // bytes such as 0xAB survive the trip into the string and back.
            this.comPort.Encoding = Encoding.GetEncoding(28591);

            try
            {
                this.comPort.Open();
            }
            catch (Exception)
            {
                this.Close_comPort();
            }

            return this.comPort.IsOpen;
        }


        public void Close_comPort()
        {
            // Clearing the name makes a later Open_comPort return false until a port name is set
            // again.
            this.comPortNum = "";

            if (this.comPort.IsOpen)
            {
                this.comPort.Close();
            }
            // The port is disposed here even after a failed open, so this instance cannot be
            // reopened.
            this.comPort.Dispose();
        }

        public void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                lock (this._rxLock)
                {
                    // Read and appended under the lock, so concurrent DataReceived calls neither
                    // lose bytes nor mix them; a frame may arrive across several calls.
                    this.dataIN += ((SerialPort)sender).ReadExisting();

                    if (this.dataIN.Length < 1)
                    {
                        return;
                    }

                    // Only the first start byte is checked; a buffer starting with anything else
                    // is dropped whole instead of being searched for a later start.
                    if (this.dataIN[0] != BlocklinkDefines.REQUEST_ID_1 &&
                        this.dataIN[0] != BlocklinkDefines.RESPONSE_ID_1)
                    {
                        this.dataIN = "";
                        return;
                    }

                    if (this.dataIN.Length < BlocklinkDefines.BLOCK_LINK_HEAD)
                    {
                        return;
                    }

                    // Expected total is the 6 header bytes including the count, the count byte
                    // value, plus 3 for checksum, CR and LF; a count of 2 needs 11 chars.
                    int frameLength = BlocklinkDefines.BLOCK_LINK_HEAD + this.dataIN[BlocklinkDefines.PAYLOADS_NUM_BYTE] + BlocklinkDefines.BLOCK_LINK_FOOTER;
                    if (this.dataIN.Length < frameLength)
                    {
                        return;
                    }

                    // A frame of full length that does not end in CR LF is discarded, not kept
                    // for more bytes. Bytes after a frame stay for the next one.
                    if (this.dataIN[frameLength - 1] != BlocklinkDefines.STOP_ID_2 ||
                        this.dataIN[frameLength - 2] != BlocklinkDefines.STOP_ID_1)
                    {
                        this.dataIN = "";
                        return;
                    }
                    // The frame leaves the buffer before the handler runs, so a missing or
                    // throwing handler cannot leave it behind.
                    string frame = this.dataIN.Substring(0, frameLength);
                    this.dataIN = this.dataIN.Substring(frameLength);
                    this.AllDataReceivedEvent(frame);
                }
            }
            catch
            {
                return;
            }
        }
    }
}
