/*
 * Wraps a SerialPort for BlockLink traffic. The public settings fields are applied when the port
 * opens, SendFrame writes raw bytes, and incoming data is cut into frames. Each DataReceived call
 * appends the available bytes to rxBuffer under a lock. Once a buffer that begins with a start
 * byte holds a whole frame ending in CR/LF, that frame goes to AllDataReceivedEvent. SerialPort
 * raises DataReceived on a secondary thread, so subscribers run there, inside the lock.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;

namespace UpsControl.Communication.BlockLink
{
    public delegate void RxCompleted(byte[] val);

    public class Blocklink_Comport
    {
        public event RxCompleted AllDataReceivedEvent;
        //Variables
        public string comPortNum = "";
        public int baudRate;
        public int dataBits;
        public StopBits stopBits;
        public Parity parityBits;
        
        public SerialPort comPort = new SerialPort();

        private readonly List<byte> rxBuffer = []; // accumulate RX bytes
        private readonly object _rxLock = new object();
        public Blocklink_Comport()
        {
            comPort.DataReceived += new SerialDataReceivedEventHandler(BlockLinkReceivedHandler);
        }

        public bool Open_comPort()
        {
            // An already open port returns true without taking the current settings fields.
            if (comPort.IsOpen == true)
            {
                return true;
            }
            // Names under four characters are refused; "COM1" is the shortest accepted.
            if(string.IsNullOrWhiteSpace(comPortNum) || (comPortNum.Length < 4))// e.g. COMx 
            {
                return false;
            }

            try
            {
                comPort.PortName = comPortNum;
                comPort.BaudRate = baudRate;
                comPort.DataBits = dataBits;
                comPort.StopBits = stopBits;
                comPort.Parity = parityBits;
                comPort.Handshake = Handshake.None;
                comPort.Open();
            }
            catch
            {
                // A bad setting or a failed Open shows up only as a false result.
                return false;
            }
            return comPort.IsOpen;
        }

        public void Close_comPort()
        {
            if (comPort.IsOpen == true)
            {
                comPort.Close();
            }
        }

        public bool SendFrame(byte[] buffer, int count)
        {
            try
            {
                comPort.Write(buffer, 0, count);
                return true;
            }
            catch (Exception) { }
            return false;
        }


        public void BlockLinkReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                SerialPort sp = (SerialPort)sender;

                int numBytes = sp.BytesToRead;
                byte[] buffer = new byte[numBytes];
                sp.Read(buffer, 0, numBytes);

                lock (_rxLock)
                {
                    rxBuffer.AddRange(buffer);
                    // Only reached when BytesToRead was zero and nothing was buffered.
                    if (rxBuffer.Count < 1)
                    {
                        return;
                    }

                    // packet starts with any header
                    if ((rxBuffer[0] != BlocklinkDefines.REQUEST_ID_1) && (rxBuffer[0] != BlocklinkDefines.RESPONSE_ID_1))
                    {
                        // Only the first start byte is checked; any other first byte discards
                        // everything buffered.
                        rxBuffer.Clear();
                        return;
                    }

                    if (rxBuffer.Count <= BlocklinkDefines.PAYLOADS_NUM_BYTE)// still waiting the length index
                    {
                        return;
                    }

                    // still waiting for the full packet: 6 header bytes, payload, checksum, CR, LF
                    int frameLength = BlocklinkDefines.BLOCK_LINK_HEAD + rxBuffer[BlocklinkDefines.PAYLOADS_NUM_BYTE] + BlocklinkDefines.BLOCK_LINK_FOOTER;
                    // E.g. a payload count of 4 needs 6 + 4 + 3 = 13 bytes; fewer waits for the
                    // next DataReceived.
                    if (rxBuffer.Count < frameLength)
                    {
                        return;
                    }
                        

                    //check STOP ID_1/ID_ 2 at the end of the packet; bytes after it stay for the next one
                    if ((rxBuffer[frameLength - 2] != BlocklinkDefines.STOP_ID_1) || (rxBuffer[frameLength - 1] != BlocklinkDefines.STOP_ID_2))
                    {
                        // A missing CR/LF drops the whole buffer, including any bytes of a
                        // following frame.
                        rxBuffer.Clear();
                        return;
                    }

                    // At most one frame is cut per call, and any leftover bytes wait for the next
                    // DataReceived. The checksum is not checked here; IsRxBufferValid can check
                    // it.
                    var packet = rxBuffer.GetRange(0, frameLength).ToArray();
                    rxBuffer.RemoveRange(0, frameLength);
                    AllDataReceivedEvent?.Invoke(packet);
                }
            }
            catch { }
        }
    }
}
