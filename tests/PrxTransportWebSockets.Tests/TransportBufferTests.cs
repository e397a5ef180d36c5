/*
 * Tests TransportBuffer's layout, in which header bytes are reserved in front of the data, and its
 * bounds checks on headers and pushes.
 */
using System;
using Proxy.Mono.Transport.Websockets;
using Xunit;

namespace PrxTransportWebSockets.Tests {
    public class TransportBufferTests
    {
        [Fact]
        public void HeaderAndDataFormOneSegmentAndClearEmpties()
        {
            // With a capacity of 1024 and 14 bytes reserved, the data starts at offset 14 and 1010
            // bytes are writable.
            var buffer = new TransportBuffer(1024, 14);
            var free = buffer.FreeSpace();
            free.Array[free.Offset] = 7;
            free.Array[free.Offset + 1] = 8;
            free.Array[free.Offset + 2] = 9;
            buffer.PushBack(3);
            Assert.Equal(new byte[] { 7, 8, 9 }, buffer.Data().ToArray());

            var header = buffer.Header(2);
            header.Array[header.Offset] = 0x81;
            header.Array[header.Offset + 1] = 3;
            Assert.Equal(buffer.Data().Offset - 2, header.Offset);

            var frame = buffer.HeaderAndData(2);
            // The data starts at 14 and the 2-byte header is placed in front of it, giving an
            // offset of 14 - 2 = 12.
            Assert.Equal(12, frame.Offset);
            Assert.Equal(new byte[] { 0x81, 3, 7, 8, 9 }, frame.ToArray());

            buffer.Clear();
            Assert.Equal(0, buffer.DataSize);
            // Clear restores the full 1024 - 14 = 1010 bytes of space.
            Assert.Equal(1010, buffer.AvailableSpace);
            Assert.Equal(1010, buffer.FreeSpace().Count);
        }

        [Fact]
        public void HeaderLargerThanReserveIsRefused()
        {
            // Only 2 header bytes are reserved, so both calls that ask for 3 must throw.
            var buffer = new TransportBuffer(64, 2);
            Assert.Throws<ArgumentOutOfRangeException>(() => buffer.Header(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => buffer.HeaderAndData(3));
        }

        [Fact]
        public void PushBackBeyondFreeSpaceIsRefusedAndExactFits()
        {
            var buffer = new TransportBuffer(64, 14);
            buffer.PushBack(10);
            // The free space is 64 - 14 = 50. After pushing 10, 40 remain, so pushing 41 throws
            // and leaves DataSize and AvailableSpace unchanged.
            Assert.Throws<ArgumentOutOfRangeException>(() => buffer.PushBack(41));
            Assert.Equal(10, buffer.DataSize);
            Assert.Equal(40, buffer.AvailableSpace);

            // Pushing exactly the remaining 40 is allowed and fills the buffer to 0 available.
            buffer.PushBack(40);
            Assert.Equal(50, buffer.DataSize);
            Assert.Equal(0, buffer.AvailableSpace);
        }
    }
} // PrxTransportWebSockets.Tests
