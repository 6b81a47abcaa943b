/*
 * Defines the Blocklink frame layout and the buffers one link uses to build and send frames. Bytes
 * 0 and 1 hold a request or response start pair, byte 2 the slave ID, bytes 3 and 4 the config
 * bytes and byte 5 the payload count. The payload, a checksum, CR and LF follow. The constructor
 * sizes each frame array, since the structs leave them null.
 */
using System;

namespace Communication
{
    public class BlocklinkDefines
    {
        /// <summary>
        /// The header is bytes 0 to 5 and the footer is checksum, CR and LF, so a frame with
        /// payload count n is 6 + n + 3 bytes long.
        /// </summary>
        public const byte BLOCK_LINK_HEAD = 6;
        public const byte BLOCK_LINK_FOOTER = 3;
        public const byte START_FIRST_INDEX_BYTE = 0;
        public const byte START_SECOND_INDEX_BYTE = 1;
        public const byte SLAVE_ID_BYTE = 2;
        public const byte KONFIG_BYTE_1 = 3;
        public const byte KONFIG_BYTE_2 = 4;
        public const byte PAYLOADS_NUM_BYTE = 5;
        public const byte ERROR_BIT = 0x80;
        public const byte RW_BIT = 0x80;
        public const byte BLOCKLINK_NOT_ADRESSED = 0xFE;

        public const byte BLOCKLINK_ADDRESS_TO_ALL = 0x00;
        public const byte BLOCKLINK_FIRST_SLAVE_ADDRESS = 0x01;
        public const byte BLOCKLINK_MASTE_ADDRESS = 0x00;

        public const byte BLOCKLINK_DEFAULT_ADDRESS = 0xFE;

        public const byte REQUEST_ID_1 = 0xAB;
        public const byte REQUEST_ID_2 = 0xCD;
        public const byte RESPONSE_ID_1 = 0xDC;
        public const byte RESPONSE_ID_2 = 0xBA;
        public const byte STOP_ID_1 = 0x0D;     // Carriage Return \r
        public const byte STOP_ID_2 = 0x0A;     // Line Feed \n

        public const byte CONFIG_READ = 0x00;
        public const byte CONFIG_WRITE = 0x80;
        public const byte TELEGRAMM_NUR_FUER_TESTER = 0x02;

        /// <summary>
        /// 6 + 48 = 54 bytes, the size each frame array gets here.
        /// </summary>
        public const byte BLOCKLINK_MAX_FRAME_LENGTH = BLOCK_LINK_HEAD + 48;
        public Block_Link buffer;

        public BlocklinkDefines()
        {
            // Array.Resize on a null array creates a new one of the given length. buffer is a
            // field, so the ref reaches the stored arrays rather than copies of them.
            Array.Resize(ref this.buffer.temp.frame, BLOCKLINK_MAX_FRAME_LENGTH);
            Array.Resize(ref this.buffer.tx.frame, BLOCKLINK_MAX_FRAME_LENGTH);
            Array.Resize(ref this.buffer.rx.frame, BLOCKLINK_MAX_FRAME_LENGTH);
        }
        /// <summary>
        /// temp collects the payload and config bytes and tx receives the finished frame.
        /// handler_is_finished gates building, and ready_to_send shows that a frame is waiting.
        /// </summary>
        public struct Block_Link
        {
            public Block_Link_rx rx;
            public Block_Link_tx tx;
            public Block_Link_tx_tmp temp;
            public byte sub_id;
            public byte own_address;
            public byte response_slave_address;
            public byte responseFunction_number;
            public bool handler_is_finished;
            public bool ready_to_send;
            public bool sendRequest;
            
        }
        public struct Block_Link_rx
        {
            public byte slaveID;
            public byte[] frame;
            public byte crc;
            public byte pos;
            public byte length;
            public bool write;
            public bool busy;
            public bool isFinished;
        }
        public struct Block_Link_tx
        {
            public byte[] frame;
            public byte pos;
            public byte length;
            public byte configByte1;
            public byte configByte2;
            public bool busy;
            public bool isFinished;
        }
        public struct Block_Link_tx_tmp
        {
            public byte slaveID;
            public byte[] frame;
            public byte pos;
            public byte length;
            public byte configByte1;
            public byte configByte2;
            public bool write;
        }
    }
}
