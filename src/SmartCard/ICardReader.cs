/*
 * Declares the contract for a smart card reader: listing and opening readers, starting a session
 * that yields ATR bytes, issuing read and write requests with a status code, and raising insertion
 * and removal events.
 */
namespace SmartcardInterfaceTool.SmartCard
{
    public interface ICardReader
    {

        string[] ListReaders();
        void Open( string readerName);
        void Close();
        void EnableReader(bool enable);

        /// <summary>
        /// Because data is passed by ref, an implementation may replace the caller's buffer.
        /// </summary>
        void SubmitWriteRequest(CardReader.GISCARD_IO_REQUEST req, ref byte[] data, out ushort status);
        void SubmitReadRequest(CardReader.GISCARD_IO_REQUEST req, out byte [] data, out ushort status);
        int StartSession(out byte[] atrData );
        CardReader.SmartCardStatus GetCardStatus();

        event CardReader.CardRemovalHandler CardRemovalEvent;
        event CardReader.CardInsertionHandler CardInsertionEvent;
    }
}
