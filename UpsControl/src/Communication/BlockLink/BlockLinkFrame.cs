/*
 * Builds outgoing BlockLink frames and checks received ones, all on the buffer held in transfer.
 * The PrepareFrameBody methods append payload bytes to buffer.temp.frame at temp.pos and keep
 * temp.length equal to it. Blocklink_Prepare_Frame then wraps that payload in head, checksum and
 * CR/LF inside buffer.tx.frame and flags it ready to send.
 */
using Communication;
using System;

namespace UpsControl.Communication.BlockLink
{
    public class BlocklinkFrame
    {
        public BlocklinkIndex kennung = new BlocklinkIndex();
        public BlocklinkDefines transfer = new BlocklinkDefines();

        public BlocklinkFrame()
        {
        }
        /// <summary>
        /// Appends index high byte first, using only its low 16 bits: 0x1234 gives 0x12, then 0x34.
        /// The cursor is temp.pos; the pos argument is returned unchanged.
        /// </summary>
        public byte PrepareFrameBody_Index(byte pos, uint index)
        {
            transfer.buffer.temp.frame[transfer.buffer.temp.pos++] = (byte)(index >> 8);
            transfer.buffer.temp.frame[transfer.buffer.temp.pos++] = (byte)(index);
            transfer.buffer.temp.length = transfer.buffer.temp.pos;
            return pos;
        }
        public byte PrepareFrameBody_setData(byte pos, uint val, uint byteNums) //send max uint
        {
            if (byteNums < 1)
            {
                return pos;
            }

            // Starts one byte above the top and steps back 8 bits before each write: byteNums 2
            // and val 0x1234 shift by 8 and then by 0, writing 0x12, 0x34.
            byte bitShift = (byte)(byteNums * 8);       
            for(uint i = byteNums; i > 0; i--)
            {
                if(bitShift >= 8)
                {
                    bitShift -= 8;
                }
                transfer.buffer.temp.frame[transfer.buffer.temp.pos++] = (byte)(val >> bitShift);
            }

            transfer.buffer.temp.length = transfer.buffer.temp.pos;
            return pos;
        }

        private byte CalculateCRC(byte[] frame, byte counter, byte address)
        {
            byte crc = 0;
            for (byte i = 0; i < counter; i++)
            {
                crc ^= frame[i];
            }
            // A zero XOR becomes the address, so the checksum byte is zero only when the address
            // is.
            if (crc == 0)
            {
                crc = address;
            }
            return crc;
        }

        public bool IsRxBufferValid(byte[] frame)
        {
            // Compares the XOR over all bytes before the footer, with the slave id as fallback,
            // against the first footer byte.
            return ((CalculateCRC(frame, (byte)(frame.Length - BlocklinkDefines.BLOCK_LINK_FOOTER), frame[BlocklinkDefines.SLAVE_ID_BYTE]) == frame[frame.Length - BlocklinkDefines.BLOCK_LINK_FOOTER]));
        }

        public void Blocklink_Prepare_Frame()
        {
            byte pos = 0;
            if (transfer.buffer.handler_is_finished == false)
            {
                return;
            }

            Array.Resize<byte>(ref transfer.buffer.tx.frame, BlocklinkDefines.BLOCKLINK_MAX_FRAME_LENGTH);
            transfer.buffer.tx.frame[pos++] = BlocklinkDefines.REQUEST_ID_1;
            transfer.buffer.tx.frame[pos++] = BlocklinkDefines.REQUEST_ID_2;
            transfer.buffer.tx.frame[pos++] = transfer.buffer.temp.slaveID;
            transfer.buffer.tx.frame[pos++] = 0;    //byteMSB
            transfer.buffer.tx.frame[pos++] = 0;    //byteLSB
            transfer.buffer.tx.frame[pos++] = 0;    //lengthOfPaket         

            // Both bytes were just zeroed, so the OR copies the temp config bytes, which are then
            // cleared so they apply to this frame only.
            transfer.buffer.tx.frame[BlocklinkDefines.KONFIG_BYTE_1] |= transfer.buffer.temp.configByte1;
            transfer.buffer.tx.frame[BlocklinkDefines.KONFIG_BYTE_2] |= transfer.buffer.temp.configByte2;//needed for Store

            transfer.buffer.temp.configByte1 = 0;
            transfer.buffer.temp.configByte2 = 0;

            for (byte i = 0; i < transfer.buffer.temp.length; i++)
            {
                transfer.buffer.tx.frame[BlocklinkDefines.BLOCK_LINK_HEAD + i] = transfer.buffer.temp.frame[i];
                pos++;
            }

            // pos minus the head is the payload count: 4 payload bytes give pos 10 and count 4,
            // the checksum at 10, CR/LF at 11 and 12, and 13 bytes in all.
            transfer.buffer.tx.frame[BlocklinkDefines.PAYLOADS_NUM_BYTE] = pos;
            transfer.buffer.tx.frame[BlocklinkDefines.PAYLOADS_NUM_BYTE] -= BlocklinkDefines.BLOCK_LINK_HEAD;
            transfer.buffer.tx.frame[pos] = CalculateCRC(transfer.buffer.tx.frame, pos, transfer.buffer.tx.frame[BlocklinkDefines.SLAVE_ID_BYTE]);
            pos++;
            transfer.buffer.tx.frame[pos++] = BlocklinkDefines.STOP_ID_1;  //CR 13
            transfer.buffer.tx.frame[pos++] = BlocklinkDefines.STOP_ID_2;  //LF 10

            Array.Resize<byte>(ref transfer.buffer.tx.frame, pos);
            transfer.buffer.tx.length = pos;
            transfer.buffer.tx.pos = 0;

            transfer.buffer.ready_to_send = true;
                
            transfer.buffer.handler_is_finished = false;
            transfer.buffer.tx.isFinished = false;
        }
    }
}
