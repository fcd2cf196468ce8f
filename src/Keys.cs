/*
 * Holds one eight-byte array, shared by the whole process through a static read-only property.
 */
using System;


namespace SmartcardInterfaceTool
{
    public class Keys
    {
        private static Byte[] _lkey = {
                                                    0x00, 0x00,
                                                    0x00, 0x00,
                                                    0x00, 0x00,
                                                    0x00, 0x00 };

        public static byte[] LKEY
        {
            // Returns the stored array itself, so every caller shares one instance.
            get { return _lkey; }
        }
    }
}
