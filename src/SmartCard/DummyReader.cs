/*
 * A reader that does nothing, for running with no hardware. It reports a single reader name, never
 * sees a card, and returns null data with a zero status for every request.
 */
using System;

namespace SmartcardInterfaceTool.SmartCard
{
    public class DummyReader : CardReader
    {
        public override void Close()
        {
                
        }

        public override void EnableReader(bool enable)
        {
            
        }

        public override CardReader.SmartCardStatus GetCardStatus()
        {
            return CardReader.SmartCardStatus.NotInserted;
        }

        public override string[] ListReaders()
        {
            return new string[] { "DummyReader" };
        }

        public override void Open(string readerName)
        {
            
        }

        public override int StartSession(out byte[] atrData)
        {
            atrData = null;
            return 0;
        }

        /// <summary>
        /// A status of 0 is not 0x9000, so code that checks for success treats every dummy read as
        /// failed.
        /// </summary>
        public override void SubmitReadRequest(GISCARD_IO_REQUEST req, out byte[] data, out ushort status)
        {
            data = null;
            status = 0;
            
        }

        /// <summary>
        /// Because data is passed by ref, the caller's array reference is replaced with null.
        /// </summary>
        public override void SubmitWriteRequest(CardReader.GISCARD_IO_REQUEST req, ref byte[] data, out ushort status)
        {
            data = null;
            status = 0;
        }

        protected override string GetErrorDescription(uint rc)
        {
            return "Error";
        }

        protected override void OnSmartCardInserted(object sender, EventArgs e)
        {
            
        }

        protected override void OnSmartCardRemoved(object sender, EventArgs e)
        {
            
        }
    }
}
