/*
 * Defines the BlockLink frame layout and the buffer state that frames are built in. A frame is a
 * six-byte head (two start bytes, slave id, two config bytes, payload count), then the payload,
 * then a three-byte footer of checksum, CR and LF. The byte-index constants point into that head.
 * The constructor gives the temp, tx and rx frame arrays their maximum size, so an instance is
 * ready before any frame is written.
 */
namespace UpsControl.Communication.BlockLink
{
    public class BlocklinkDefines
    {
        /// <summary>
        /// Head size, covering indices 0 to 5 below, so the payload starts at index 6.
        /// </summary>
        public const byte BLOCK_LINK_HEAD = 6;
        /// <summary>
        /// Footer size: checksum, STOP_ID_1 and STOP_ID_2. A whole frame is BLOCK_LINK_HEAD +
        /// payload count + 3 bytes.
        /// </summary>
        public const byte BLOCK_LINK_FOOTER = 3;
        public const byte START_FIRST_INDEX_BYTE = 0;
        public const byte START_SECOND_INDEX_BYTE = 1;
        public const byte SLAVE_ID_BYTE = 2;
        public const byte KONFIG_BYTE_1 = 3;
        public const byte KONFIG_BYTE_2 = 4;
        public const byte PAYLOADS_NUM_BYTE = 5;
        public const byte ERROR_BIT = 128;
        public const byte RW_BIT = 128; //80 HEX
        public const byte BLOCKLINK_NOT_ADRESSED = 254;
        public const byte BLOCKLINK_ADDRESS_TO_ALL = 0;
        public const byte BLOCKLINK_FIRST_SLAVE_ADDRESS = 1;
        public const byte BLOCKLINK_MASTE_ADDRESS = 0;
        public const byte BLOCKLINK_DEFAULT_ADDRESS = 254;
        public const byte REQUEST_ID_1 = 171;
        public const byte REQUEST_ID_2 = 205;
        public const byte RESPONSE_ID_1 = 220;
        public const byte RESPONSE_ID_2 = 186;
        public const byte STOP_ID_1 = 13;
        public const byte STOP_ID_2 = 10;
        //from response
        public const byte CONFIG_READ = 0x00;
        public const byte CONFIG_WRITE = 0x80;
        public const byte TELEGRAMM_NUR_FUER_TESTER = 0x02;
        /// <summary>
        /// Limit for the whole frame; after the 9 head and footer bytes, up to 45 payload bytes
        /// fit.
        /// </summary>
        public const byte BLOCKLINK_MAX_FRAME_LENGTH = 54;

        /// <summary>
        /// A public struct field, so calls such as transfer.buffer.tx.pos++ change it in place
        /// rather than a copy.
        /// </summary>
        public Block_Link buffer;

        public BlocklinkDefines()
        {
            // The struct's arrays start as null; Array.Resize on a null reference allocates a new
            // zeroed array of the given size.
            System.Array.Resize<byte>(ref buffer.temp.frame, BLOCKLINK_MAX_FRAME_LENGTH);
            System.Array.Resize<byte>(ref buffer.tx.frame, BLOCKLINK_MAX_FRAME_LENGTH);
            System.Array.Resize<byte>(ref buffer.rx.frame, BLOCKLINK_MAX_FRAME_LENGTH);
        }

        public struct Block_Link
        {
            public Block_Link_rx rx;
            public Block_Link_tx tx;
            public Block_Link_tx_tmp temp;
            public byte sub_id;
            public byte own_address;
            public byte response_slave_address;
            public byte responseFunction_number;
            /// <summary>
            /// Gate for Blocklink_Prepare_Frame, which builds a frame only while this is true and
            /// clears it once ready_to_send is set.
            /// </summary>
            public bool handler_is_finished;
            public bool ready_to_send;
            public bool sendRequest;
        }
        public struct Block_Link_rx
        {
            public byte slaveID; //Slave
            public byte[] frame;
            public byte crc; //Checksumme
            public byte pos; //Position im Blocklinkstring
            public byte length; // Number Of Payloads
            public bool write;
            public bool busy;
            public bool isFinished;

        }
        public struct Block_Link_tx
        {
            public byte[] frame;
            public byte pos; //Position im Blocklinkstring
            public byte length; // Number Of Payloads
            public byte configByte1;
            public byte configByte2;
            public bool busy;
            public bool isFinished;
        }
        public struct Block_Link_tx_tmp
        {
            public byte slaveID;
            public byte[] frame;
            public byte pos; //Position im Blocklinkstring
            public byte length; // Number Of Payloads
            public byte configByte1;
            public byte configByte2;
            public bool write;

        }
    }
}
