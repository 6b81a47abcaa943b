// Stands in for the UPS device, which these machines lack: answers BlockLink requests on a serial
// port (one end of a socat pty pair) in the app's dialect: each request answered once, in one write.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Communication;

namespace Stubs
{
    /// <summary>
    /// Stand-in for the UPS device. Keeps a value table per module (0 = the device, 1..n its
    /// sub-modules), takes widths from the Communication library's BlocklinkIndex and answers each
    /// valid request frame once.
    /// </summary>
    public class UpsDeviceStandIn
    {
        /// <summary>
        /// Sends each answer in two writes, the last byte separately, as a slow line would deliver it.
        /// </summary>
        public bool splitAnswer;

        /// <summary>
        /// Number of answers sent.
        /// </summary>
        public int answers;

        private readonly string portName;
        private readonly BlocklinkIndex table = new BlocklinkIndex();
        private readonly Dictionary<uint, Dictionary<string, uint>> modules = new Dictionary<uint, Dictionary<string, uint>>();
        private readonly List<byte> rx = new List<byte>();
        private SerialPort port;
        private Thread thread;
        private volatile bool running;

        public UpsDeviceStandIn(string portName, uint deviceId, uint[] subDeviceIds)
        {
            this.portName = portName;

            // Plausible values of a capacitor UPS: voltages in 1/100 V, current in 1/100 A,
            // temperature in 1/10 °C, operating time in 1/10 h; event bit 0 = mains OK, status bit 2 = green LED.
            this.modules[0] = new Dictionary<string, uint>
            {
                { "DEVICE_ID", deviceId }, { "DEVICE_FW", 123 }, { "DEVICE_FA", 20240101 }, { "DEVICE_SERIAL", 100001 },
                { "NUMBER_OF_SUB_DEVICES", (uint)subDeviceIds.Length },
                { "INPUT_VOLTAGE", 2400 }, { "OUTPUT_VOLTAGE", 2390 }, { "STORAGE_VOLTAGE", 2650 }, { "CHARGING_VOLTAGE", 2660 },
                { "MAX_CHARGE_VOLTAGE", 2700 }, { "BUFFER_MODE_THRESHOLD_VOLTAGE", 2150 }, { "DEEP_DISCHARGE_PROTECTION", 2100 },
                { "OUTPUT_CURRENT", 150 }, { "CHARGE_CURRENT", 20 }, { "CURRENT_LIMIT_BUFFER_MODE", 0x00C80064 },
                { "STATE_OF_CHARGE", 100 }, { "EVENT_MESSAGE", 0x1 }, { "STATUS_MESSAGE", 0x4 },
                { "TEMPERATURE", 235 }, { "ELAPSED_OPERATING_TIME", 1000 },
                { "MIN_BUFFER_TIME", 5 }, { "MAX_BUFFER_TIME", 30 }, { "REMAINING_BUFFER_TIME", 30 },
                { "ELAPSED_BUFFER_TIME", 120 }, { "REMAINING_LIFE_TIME", 80000 }, { "MAX_LIFE_TIME", 100 }, { "REMAINING_COOL_DOWN_TIME", 15 },
                { "IPC_SHUT_DOWN_TIME", 60 }, { "IPC_DELAY_TIME", 10 }, { "IPC_IDLE_TIME", 5 },
            };
            for (uint i = 0; i < subDeviceIds.Length; i++)
            {
                this.modules[i + 1] = new Dictionary<string, uint>
                {
                    { "DEVICE_ID", subDeviceIds[i] }, { "DEVICE_FW", 110 }, { "DEVICE_SERIAL", 200001 + i },
                    { "STORAGE_VOLTAGE", 2650 }, { "TEMPERATURE", 240 }, { "ELAPSED_OPERATING_TIME", 1000 },
                };
            }
        }

        /// <summary>
        /// Opens the port (throws if it cannot) and serves it on a background thread until Stop.
        /// </summary>
        public void Start()
        {
            this.Open();
            this.running = true;
            this.thread = new Thread(this.Run) { IsBackground = true };
            this.thread.Start();
        }

        public void Stop()
        {
            this.running = false;
            this.thread.Join();
        }

        /// <summary>
        /// The module's current value of a name (0 when it has none).
        /// </summary>
        public uint Value(uint module, string name)
        {
            this.modules[module].TryGetValue(name, out uint value);
            return value;
        }

        private void Open()
        {
            this.port = new SerialPort(this.portName, 115200, Parity.None, 8, StopBits.One) { ReadTimeout = 200 };
            this.port.Open();
        }

        private void Run()
        {
            byte[] buf = new byte[256];
            while (this.running)
            {
                try
                {
                    if (this.port == null)
                    {
                        this.Open();
                    }
                    int n = this.port.Read(buf, 0, buf.Length);
                    for (int i = 0; i < n; i++)
                    {
                        this.rx.Add(buf[i]);
                    }
                    this.Serve();
                }
                catch (TimeoutException)
                {
                    // A pause on the line ends any partial frame.
                    this.rx.Clear();
                }
                catch (Exception)
                {
                    // The client may close and reopen its end at any time: reopen ours and go on.
                    this.port?.Dispose();
                    this.port = null;
                    Thread.Sleep(100);
                }
            }
            this.port?.Dispose();
        }

        /// <summary>
        /// Answers every complete request in rx; bytes that do not start a valid frame are dropped.
        /// </summary>
        private void Serve()
        {
            while (true)
            {
                while (this.rx.Count >= 2 && (this.rx[0] != BlocklinkDefines.REQUEST_ID_1 || this.rx[1] != BlocklinkDefines.REQUEST_ID_2))
                {
                    this.rx.RemoveAt(0);
                }
                if (this.rx.Count < BlocklinkDefines.BLOCK_LINK_HEAD)
                {
                    return;
                }
                int length = BlocklinkDefines.BLOCK_LINK_HEAD + this.rx[BlocklinkDefines.PAYLOADS_NUM_BYTE] + BlocklinkDefines.BLOCK_LINK_FOOTER;
                if (this.rx.Count < length)
                {
                    return;
                }
                byte[] frame = this.rx.GetRange(0, length).ToArray();
                if (frame[length - 2] != BlocklinkDefines.STOP_ID_1 || frame[length - 1] != BlocklinkDefines.STOP_ID_2 ||
                    Checksum(frame, length - 3) != frame[length - 3])
                {
                    this.rx.RemoveAt(0);
                    continue;
                }
                this.rx.RemoveRange(0, length);

                byte[] answer = this.Answer(frame);
                if (this.splitAnswer)
                {
                    this.port.Write(answer, 0, answer.Length - 1);
                    Thread.Sleep(100);
                    this.port.Write(answer, answer.Length - 1, 1);
                }
                else
                {
                    this.port.Write(answer, 0, answer.Length);
                }
                this.answers++;
            }
        }

        /// <summary>
        /// Walks the request's pairs (index, then a value for DEVICE_POS or, in a write, the write
        /// width), stores written values and returns the response with each known index's value at
        /// its read width.
        /// </summary>
        private byte[] Answer(byte[] frame)
        {
            bool write = (frame[BlocklinkDefines.KONFIG_BYTE_1] & BlocklinkDefines.RW_BIT) != 0;
            List<byte> answer = new List<byte>
            {
                BlocklinkDefines.RESPONSE_ID_1, BlocklinkDefines.RESPONSE_ID_2, frame[BlocklinkDefines.SLAVE_ID_BYTE],
                (byte)(frame[BlocklinkDefines.KONFIG_BYTE_1] & ~BlocklinkDefines.RW_BIT), frame[BlocklinkDefines.KONFIG_BYTE_2], 0
            };
            Dictionary<string, uint> module = this.modules[0];
            int end = BlocklinkDefines.BLOCK_LINK_HEAD + frame[BlocklinkDefines.PAYLOADS_NUM_BYTE];

            for (int pos = BlocklinkDefines.BLOCK_LINK_HEAD; pos + 1 < end;)
            {
                int index = frame[pos] << 8 | frame[pos + 1];
                pos += 2;
                int row = this.Row(index);
                if (row < 0)
                {
                    // Unknown: no value follows in a read; in a write its width is unknown, so stop.
                    if (write)
                    {
                        break;
                    }
                    continue;
                }
                string name = (string)this.table.Liste[row];
                int width = name == "DEVICE_POS" ? 1 : write ? Convert.ToInt32(this.table.Liste[row + (int)BlocklinkIndex.WRITE_COL]) : 0;
                uint value = 0;
                for (int i = 0; i < width && pos < end; i++)
                {
                    value = value << 8 | frame[pos++];
                }

                if (name == "DEVICE_POS")
                {
                    // Selects the sub-module for the rest of this frame; one never set up answers zeros.
                    if (!this.modules.TryGetValue(value, out module))
                    {
                        module = this.modules[value] = new Dictionary<string, uint>();
                    }
                }
                else if (width > 0)
                {
                    module[name] = value;
                }
                else
                {
                    module.TryGetValue(name, out value);
                }

                int readWidth = Convert.ToInt32(this.table.Liste[row + (int)BlocklinkIndex.READ_COL]);
                if (readWidth > 0)
                {
                    answer.Add((byte)(index >> 8));
                    answer.Add((byte)index);
                    for (int i = readWidth - 1; i >= 0; i--)
                    {
                        answer.Add(i < 4 ? (byte)(value >> (8 * i)) : (byte)0);
                    }
                }
            }

            answer[BlocklinkDefines.PAYLOADS_NUM_BYTE] = (byte)(answer.Count - BlocklinkDefines.BLOCK_LINK_HEAD);
            answer.Add(Checksum(answer.ToArray(), answer.Count));
            answer.Add(BlocklinkDefines.STOP_ID_1);
            answer.Add(BlocklinkDefines.STOP_ID_2);
            return answer.ToArray();
        }

        /// <summary>
        /// Position of the index's name in BlocklinkIndex.Liste, or -1 if the table lacks it.
        /// </summary>
        private int Row(int index)
        {
            for (int pos = 0; pos < this.table.Liste.Count; pos += (int)BlocklinkIndex.LISTE_COLS)
            {
                if ((int)this.table.Liste[pos + (int)BlocklinkIndex.INDEX_COL] == index)
                {
                    return pos;
                }
            }
            return -1;
        }

        /// <summary>
        /// XOR of the first count bytes; a result of zero is replaced by the address byte.
        /// </summary>
        private static byte Checksum(byte[] frame, int count)
        {
            byte crc = 0;
            for (int i = 0; i < count; i++)
            {
                crc ^= frame[i];
            }
            return crc == 0 ? frame[BlocklinkDefines.SLAVE_ID_BYTE] : crc;
        }
    }
}
