/*
 * Defines the base for card chip families. Each chipset holds the reader it talks through, its own
 * Des instance and its chip ID, and subclasses supply the reads of the header, card type, customer
 * ID, serial number and raw data. Writing a CRC block and overwriting data are optional here: the
 * base versions throw, so only chipsets that override them can write.
 */
using System;

namespace SmartcardInterfaceTool.SmartCard
{
    public abstract class Chipset
    {
        public enum ChipsetID
        {
            NULL = 0,
            SCOT5 = 0x65,
            PBOOK = 0x26,
            SCOS = 0xAA,
            OPTI_SMART = 0xB2,
        }

        /// <summary>
        /// Bundles the fields read from a card header.
        /// </summary>
        public class HeaderData
        {
            public string serialNumber;
            public byte cardTypeId;
            public UInt16 customerId;
            public string recordType;
            public string machineType;
            public string cardTypeHex;

            /// <summary>
            /// Only three fields get defaults here; recordType, machineType and cardTypeHex stay
            /// null until filled.
            /// </summary>
            public HeaderData()
            {
                this.serialNumber = "";
                this.cardTypeId = 0;
                this.customerId = 0;
            }
        }

        protected Des _des;
        /// <summary>
        /// ISO 7816 success status word, for comparing against what reader calls return.
        /// </summary>
        protected const ushort STATUS_OK = 0x9000;
        protected ICardReader _reader;
        protected ChipsetID _id;
        protected bool _cardIsInitialized;

        /// <summary>
        /// Every chipset gets its own Des instance, and starts marked as not initialized.
        /// </summary>
        public Chipset(ICardReader reader, ChipsetID id)
        {
            _des = new Des();
            _reader = reader;
            _id = id;
            _cardIsInitialized = false;
        }

        public ChipsetID Id { get { return _id; } }

        /// <summary>
        /// Subclasses that can write override this; calling it on any other chipset throws.
        /// </summary>
        public virtual void WriteCRCBlock(Byte numBytes, Byte offset, ref Byte[] data)
        {
            throw new Exception("Method 'WriteCRCBlock' not implemented for this chipset class");
        }
        public virtual void OverwriteData(ushort length, ushort address, ref byte[] data)
        {
            throw new Exception("Method 'OverwriteData' not implemented for this chipset class");
        }
        public abstract byte[] GetHeaderDataBlock();
        public abstract bool GetHeaderData(ref HeaderData data);
        public abstract void GetData(UInt16 length, UInt16 address, out Byte[] data);
        public abstract bool InitializeCard();
        protected abstract void GetCardType(out byte cardType);
        protected abstract void GetCustomerId(out ushort customerId);
        protected abstract void GetSerialNumber(out string serialNumber);
    }
}
