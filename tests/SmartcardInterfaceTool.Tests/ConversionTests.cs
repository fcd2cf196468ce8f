/*
 * Checks the SmartCard helpers for card type names and big-endian reads by their results.
 */
using System;
using SmartcardInterfaceTool.SmartCard;
using Xunit;

namespace SmartcardInterfaceTool.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void CardTypeNameSplitsTheEnumNameAtCapitals()
        {
            Assert.Equal("Mdc Machine Setup", CardType.GetCardTypeName((byte)0xC1));
            // A byte without a name is expected to come back as its decimal value, 0x11 giving
            // "17".
            Assert.Equal("17", CardType.GetCardTypeName((byte)0x11));
            Assert.Equal("L G Machine Setup Card", CardType.GetCardTypeName("LGMachineSetupCard"));
        }

        [Fact]
        public void BigEndianReadsStartAtPosAndThrowOutsideTheArray()
        {
            byte[] data = { 0x00, 0x81, 0x02, 0x03, 0x04 };

            // The byte at pos is the most significant one: 0x81 then 0x02 from pos 1 give 0x8102.
            Assert.Equal(0x8102, ConvertSpecial.ToUInt16BigEndian(data, 1));
            Assert.Equal(0x81020304u, ConvertSpecial.ToUint32BigEndian(data, 1));
            // Each read would need index 5 of a five-byte array (2 bytes from 4, 4 bytes from 2).
            // The test expects exactly Exception, not a subtype.
            Assert.Throws<Exception>(() => ConvertSpecial.ToUInt16BigEndian(data, 4));
            Assert.Throws<Exception>(() => ConvertSpecial.ToUint32BigEndian(data, 2));
        }
    }
}
