/*
 * Checks that the Utils swap helpers read and write 16-, 32- and 64-bit values in network
 * (big-endian) byte order at a given offset.
 */
using Proxy.Mono.Transport.Websockets;
using Xunit;

namespace PrxTransportWebSockets.Tests {
    public class UtilsTests
    {
        [Fact]
        public void ReadsNetworkOrder()
        {
            // The first byte is the most significant, so 0x12, 0x34 reads back as 0x1234.
            var data = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0 };
            Assert.Equal(0x1234, Utils.SwapUInt16(data, 0));
            Assert.Equal(0x12345678u, Utils.SwapUInt32(data, 0));
            Assert.Equal(0x123456789ABCDEF0ul, Utils.SwapUInt64(data, 0));
        }

        [Fact]
        public void WritesNetworkOrderWithTopBitSet()
        {
            var data = new byte[11];
            // Writing at offsets 1 and 3 must leave byte 0 untouched. The values have their top
            // bit set, and they must read back unchanged.
            Utils.SwapUInt16(data, 1, 0x80FF);
            Utils.SwapUInt64(data, 3, 0xF1F2F3F4F5F6F7F8ul);
            Assert.Equal(new byte[] { 0, 0x80, 0xFF, 0xF1, 0xF2, 0xF3, 0xF4, 0xF5, 0xF6, 0xF7, 0xF8 }, data);
            Assert.Equal(0x80FF, Utils.SwapUInt16(data, 1));
            Assert.Equal(0xF1F2F3F4F5F6F7F8ul, Utils.SwapUInt64(data, 3));
        }
    }
} // PrxTransportWebSockets.Tests
