using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SmartcardInterfaceTool
{
    public static class ConvertSpecial
    {
        /// <summary>
        /// Converts 2 bytes to a big endian 16-bit unsigned from a specific position in a byte array
        /// </summary>
        /// <param name="data">Data from</param>
        /// <param name="pos">Position of the first byte</param>
        /// <returns>ushort</returns>
        public static UInt16 ToUInt16BigEndian(byte[] data, uint pos)
        {
            // The comparison is done as long, so any array shorter than two bytes throws for every
            // pos. pos must leave room for both bytes.
            if(pos > data.Length - 2)
            {
                throw new Exception(String.Format("Array boundary overflow in method ToUInt16BigEndian: pos = {0}, data length = {1}", pos, data.Length));
            }

            // The first byte is the high byte. For example, bytes 0x12, 0x34 give 0x1234.
            return (ushort)((data[pos] << 8) | (data[pos + 1]));
        }

        /// <summary>
        /// Converts 4 bytes to a big endian 32-bit unsigned from a specific position in a byte array
        /// </summary>
        /// <param name="data">Data from</param>
        /// <param name="pos">Position of the first byte</param>
        /// <returns>uint</returns>
        public static UInt32 ToUint32BigEndian(byte[] data, uint pos)
        {
            // Any array shorter than four bytes throws for every pos.
            if (pos > data.Length - 4)
            {
                throw new Exception(String.Format("Array boundary overflow in method ToUint32BigEndian: pos = {0}, data length = {1}", pos, data.Length));
            }

            // Bytes 0x01, 0x02, 0x03, 0x04 give 0x01020304. The cast to uint keeps a set top bit
            // as a large value instead of a negative one.
            return (uint)(data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3]);
        }
     } // end class ConvertSpecial
} // end namespace
