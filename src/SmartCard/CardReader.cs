/*
 * Defines the base that every smart card reader back end derives from: list and open a reader,
 * start a session that yields the card's ATR bytes, then exchange commands. Card insertion and
 * removal reach listeners through two events, which subclasses raise through the protected helpers
 * at the end.
 */
using System;

namespace SmartcardInterfaceTool.SmartCard
{
    public abstract class CardReader : ICardReader
    {
        public event CardRemovalHandler CardRemovalEvent;
        public event CardInsertionHandler CardInsertionEvent;
        public delegate void CardInsertionHandler(object reader, EventArgs e);
        public delegate void CardRemovalHandler(object reader, EventArgs e);

        /// <summary>
        /// The five header bytes of an ISO 7816 command: class, instruction, two parameters and a
        /// length or extra parameter.
        /// </summary>
        public struct GISCARD_IO_REQUEST
        {
            public byte Class;
            public byte Ins;
            public byte P1;
            public byte P2;
            public byte P3;
        }

        public enum SmartCardStatus
        {
            Disconnected = -1,
            NotInserted = 0,
            Disabled = 1,
            OK = 2
        }

        public CardReader() { }

        public abstract string[] ListReaders();
        public abstract void Open(string readerName);
        public abstract void Close();
        public abstract void EnableReader(bool enable);
        /// <summary>
        /// The status word comes back as a ushort, where 0x9000 means success in ISO 7816.
        /// </summary>
        public abstract void SubmitReadRequest(GISCARD_IO_REQUEST req, out byte[] data, out ushort status);
        public abstract void SubmitWriteRequest(CardReader.GISCARD_IO_REQUEST req, ref byte[] data, out ushort status);
        public abstract int StartSession(out byte[] atrData);
        public abstract SmartCardStatus GetCardStatus();
        protected abstract void OnSmartCardRemoved(object sender, EventArgs e);
        protected abstract void OnSmartCardInserted(object sender, EventArgs e);
        protected abstract string GetErrorDescription(uint rc);

        /// <summary>
        /// An event with no subscribers is null, so raising it without this check would throw a
        /// NullReferenceException.
        /// </summary>
        protected void OnRemovalEvent(object reader, EventArgs e)
        {
            if (CardRemovalEvent != null)
            {
                CardRemovalEvent(reader, e);
            }
        }

        protected void OnInsertionEvent(object reader, EventArgs e)
        {
            if (CardInsertionEvent != null)
            {
                CardInsertionEvent(reader, e);
            }
        }
    }
}
