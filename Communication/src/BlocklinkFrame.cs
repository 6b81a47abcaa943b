/*
 * Builds request frames and checks received ones. The body-building methods append bytes to
 * temp.frame, advance temp.pos and set temp.length. Blocklink_Prepare_Frame then copies that body
 * behind a 6-byte header and adds the checksum and CR LF into tx. Neither body method resets
 * temp.pos, so a new body starts wherever the last one stopped.
 */
using System;
using System.Linq;

namespace Communication
{
    public class BlocklinkFrame
    {
        public BlocklinkIndex kennung = new BlocklinkIndex();
        public BlocklinkDefines transfer = new BlocklinkDefines();

        public BlocklinkFrame()
        {
        }

        /// <summary>
        /// Writes only the low 16 bits, high byte first, so 0x12C becomes 0x01, 0x2C. The pos
        /// argument is returned unchanged.
        /// </summary>
        public byte PrepareFrameBody_Index(byte pos, UInt32 index)
        {
            this.transfer.buffer.temp.frame[this.transfer.buffer.temp.pos++] = (byte)(index >> 8);
            this.transfer.buffer.temp.frame[this.transfer.buffer.temp.pos++] = (byte)(index);
            this.transfer.buffer.temp.length = this.transfer.buffer.temp.pos;
            return pos;
        }

        /// <summary>
        /// Writes the low byteNums bytes of val, most significant first. For val 0x1234 and
        /// byteNums 2, shiftVal goes 16 to 8 and writes 0x12, then 8 to 0 and writes 0x34. A
        /// byteNums of 0 writes nothing.
        /// </summary>
        public byte PrepareFrameBody_setData(byte pos, UInt32 val, UInt32 byteNums)
        {
            if (byteNums < 1)
            {
                return pos;
            }

            byte shiftVal = (byte)(byteNums * 8);

            for (UInt32 i = byteNums; i > 0; i--)
            {
                if (shiftVal >= 8)
                {
                    shiftVal -= 8;
                }
                this.transfer.buffer.temp.frame[this.transfer.buffer.temp.pos++] = (byte)(val >> shiftVal);
            }

            this.transfer.buffer.temp.length = this.transfer.buffer.temp.pos;
            return pos;
        }

        /// <summary>
        /// XORs the first counter bytes. A result of 0 is replaced by address, and both callers
        /// pass the slave ID byte, so building and checking agree.
        /// </summary>
        private byte CalculateCRC(byte[] frame, byte counter, byte address)
        {
            byte crc = 0;
            for (byte i = 0; i < counter; i++)
            {
                crc ^= frame[i];
            }
            if (crc == 0)
            {
                crc = address;
            }

            return crc;
        }
        public bool IsRxBufferValid(string buf)
        {
            // Each char becomes one byte, which matches the single-byte port encoding.
            byte[] arr = buf.Select(i => (byte)i).ToArray();


            // For an 11-char frame, bytes 0 to 7 are XORed and compared with byte 8. A string
            // shorter than 3 chars throws here.
            return CalculateCRC(arr, (byte)(arr.Length - BlocklinkDefines.BLOCK_LINK_FOOTER), arr[BlocklinkDefines.SLAVE_ID_BYTE]) == arr[arr.Length - BlocklinkDefines.BLOCK_LINK_FOOTER];
        }
        public void Blocklink_Prepare_Frame()
        {
            byte buf_count = 0;

            if (!this.transfer.buffer.handler_is_finished)
            {
                return;
            }

            // The previous call shrank tx.frame to its exact length, so it is grown back before
            // writing.
            Array.Resize(ref this.transfer.buffer.tx.frame, BlocklinkDefines.BLOCKLINK_MAX_FRAME_LENGTH);

            this.transfer.buffer.tx.frame[buf_count++] = BlocklinkDefines.REQUEST_ID_1;
            this.transfer.buffer.tx.frame[buf_count++] = BlocklinkDefines.REQUEST_ID_2;
            this.transfer.buffer.tx.frame[buf_count++] = this.transfer.buffer.temp.slaveID;
            this.transfer.buffer.tx.frame[buf_count++] = BlocklinkDefines.CONFIG_READ;
            this.transfer.buffer.tx.frame[buf_count++] = BlocklinkDefines.CONFIG_READ;
            this.transfer.buffer.tx.frame[buf_count++] = 0;
 
            // Bytes 3 and 4 were just set to 0, so they end up equal to the temp config bytes.
            // Those are cleared next so they apply to one frame only.
            this.transfer.buffer.tx.frame[BlocklinkDefines.KONFIG_BYTE_1] |= this.transfer.buffer.temp.configByte1;
            this.transfer.buffer.tx.frame[BlocklinkDefines.KONFIG_BYTE_2] |= this.transfer.buffer.temp.configByte2;

            this.transfer.buffer.temp.configByte1 = 0;
            this.transfer.buffer.temp.configByte2 = 0;

            for (byte i = 0;i < this.transfer.buffer.temp.length;i++)
            {
                this.transfer.buffer.tx.frame[BlocklinkDefines.BLOCK_LINK_HEAD+i] = this.transfer.buffer.temp.frame[i];
                buf_count++;
            }

            // buf_count minus 6 equals temp.length. A 4-byte body gives count 4, the checksum at
            // byte 10, CR and LF at 11 and 12, and a length of 13.
            this.transfer.buffer.tx.frame[BlocklinkDefines.PAYLOADS_NUM_BYTE] = buf_count;
            this.transfer.buffer.tx.frame[BlocklinkDefines.PAYLOADS_NUM_BYTE] -= BlocklinkDefines.BLOCK_LINK_HEAD;

            this.transfer.buffer.tx.frame[buf_count] = CalculateCRC(this.transfer.buffer.tx.frame, buf_count, this.transfer.buffer.tx.frame[BlocklinkDefines.SLAVE_ID_BYTE]);
            buf_count++;

            this.transfer.buffer.tx.frame[buf_count++] = BlocklinkDefines.STOP_ID_1;
            this.transfer.buffer.tx.frame[buf_count++] = BlocklinkDefines.STOP_ID_2;

            Array.Resize(ref this.transfer.buffer.tx.frame, buf_count);
            this.transfer.buffer.tx.length = buf_count;

            this.transfer.buffer.tx.pos = 0; 

            this.transfer.buffer.ready_to_send = true;
            this.transfer.buffer.handler_is_finished = false;
            this.transfer.buffer.tx.isFinished = false;
        }

    }
}
