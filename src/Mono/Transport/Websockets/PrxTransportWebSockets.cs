/*
 * Supplies the exception types, HTTP response header containers, a byte buffer for frames and
 * big-endian integer helpers used by the WebSocket transport. All five exception classes derive
 * from WSException, which forwards to PrxNetClientException. A TransportBuffer keeps room in front
 * of its payload: callers fill FreeSpace(), commit with PushBack, then take Data() or
 * HeaderAndData() with a header written just before the data. Utils reads and writes unsigned
 * integers in network byte order.
 */
using System;
using System.Collections.Generic; 
using System.Net.Security;
using System.Security.Cryptography;

using PrxTransport = Proxy.Mono.Transport.PrxTransport;
using ClientStates = Proxy.Mono.Transport.PrxNetClient.ClientStates;
using DispatchEntry = Proxy.Mono.Transport.PrxTransport.DispatchEntry;

namespace Proxy.Mono.Transport.Websockets {
    #region Exceptions
    
    /// <summary>
    /// Forwards the message, and optionally an error code, to PrxNetClientException, always with a
    /// true flag.
    /// </summary>
    public class WSException : PrxNetClient.PrxNetClientException
    {
        public WSException(string s) : base(s, true) { }
        public WSException(string s, int errorCode) : base(s, errorCode, true) { }
    }
    
    public class WSConnectionClosedException : WSException
    {
        public WSConnectionClosedException() : base("Got 'close' frame.") { }
    }
    
    public class WSDisconnectedException : WSException
    {
        public WSDisconnectedException() : base("Not connected.") { }
    }
    
    public class WSTransportException : WSException
    {
        public WSTransportException(string s) : base(s) { }
    }

    public class WSHTTPException : WSException
    {
        public WSHTTPException(string s) : base(s) { }
    }

    public class WSProxyException : WSException
    {
        public WSProxyException(string s) : base(s) { }
    }
    #endregion

    #region HTTP Header
    public class LineCollection
    {
        public LineCollection(int initialCapacity = 0)
        {
            Lines = new List<string>(initialCapacity);
        }

        public List<string> Lines { get; set; }
    }

    public class ValuesCollection
    {
        public ValuesCollection(int initialCapacity = 0)
        {
            Values = new List<string>(initialCapacity);
        }

        public List<string> Values { get; set; }
    }

    /// <summary>
    /// Maps each field name to a list of values, so a field that appears more than once can keep
    /// every value.
    /// </summary>
    public class HeaderFieldsWithValues
    {
        public HeaderFieldsWithValues(int initialCapacity = 0)
        {
            Fields = new Dictionary<string, ValuesCollection >(initialCapacity);
        }

        public Dictionary<string, ValuesCollection> Fields { get; set; }
    }

    /// <summary>
    /// Holds the status line split into version, code and reason as strings, plus the header
    /// fields; all are set only in the constructor.
    /// </summary>
    public class HTTPResponseHeader
    {
        public HTTPResponseHeader(string version, string code, string reason, HeaderFieldsWithValues fields)
        {
            Version = version;
            Code = code;
            Reason = reason;
            Fields = fields;
        }

        public string Code { get; private set; }
        public string Version { get; private set; }
        public string Reason { get; private set; }
        public HeaderFieldsWithValues Fields { get; private set; }
    }
    #endregion

    /// <summary>
    /// The first HeaderSize bytes of the array are reserved, so a header can be written in front of
    /// the payload without moving it; data lies between DataBegin and DataEnd.
    /// </summary>
    public class TransportBuffer
    {
        public TransportBuffer(int totalSpace, int headerSize = 0)
        {
            TotalSpace = totalSpace;
            HeaderSize = headerSize;
            Buffer = new byte[TotalSpace];
            // Clear puts both markers at HeaderSize, so a new buffer starts empty with its header
            // room free.
            Clear();
        }

        public int TotalSpace { get; private set; }
        public int HeaderSize { get; private set; }

        public int DataSize
        {
            get
            {
                return DataEnd - DataBegin;
            }
        }

        public int AvailableSpace
        {
            get
            {
                // Example: TotalSpace 1024 and HeaderSize 14 give 1010 free bytes after Clear;
                // after PushBack(100), DataSize is 100 and AvailableSpace is 910.
                return TotalSpace - DataEnd;
            }
        }
        private int DataBegin { get; set; }
        private int DataEnd { get; set; }
        private byte[] Buffer { get; set; }
        private int DataBufferBegin { get { return HeaderSize; } }

        public void Clear()
        {
            DataBegin = DataBufferBegin;
            DataEnd = DataBufferBegin;
        }

        /// <summary>
        /// Returns the headerSize bytes that end exactly at DataBegin, for example offset 8 and
        /// length 6 when HeaderSize is 14. A size up to HeaderSize stays inside the reserved
        /// prefix.
        /// </summary>
        public ArraySegment<byte> Header(int headerSize)
        {
            if (headerSize > HeaderSize)
            {
                throw new ArgumentOutOfRangeException("Wrong header size.");
            }
            return new ArraySegment<byte>(Buffer, DataBegin - headerSize, headerSize);
        }

        public ArraySegment<byte> Data()
        {
            return new ArraySegment<byte>(Buffer, DataBegin, DataSize);
        }

        /// <summary>
        /// Starts where Header does but runs through the payload, giving one contiguous span, for
        /// example offset 8 and length 106 for 100 data bytes.
        /// </summary>
        public ArraySegment<byte> HeaderAndData(int headerSize)
        {
            if (headerSize > HeaderSize)
            {
                throw new ArgumentOutOfRangeException("Wrong header size.");
            }
            return new ArraySegment<byte>(Buffer, DataBegin - headerSize, headerSize + DataSize);
        }

        /// <summary>
        /// Bytes written here count as data only after PushBack commits them.
        /// </summary>
        public ArraySegment<byte> FreeSpace()
        {
            return new ArraySegment<byte>(Buffer, DataEnd, AvailableSpace);
        }

        /// <summary>
        /// A size above AvailableSpace throws and leaves DataEnd unchanged.
        /// </summary>
        public void PushBack(int size)
        {
            if (size > AvailableSpace)
            {
                throw new ArgumentOutOfRangeException("Wrong data size.");
            }
            DataEnd += size;
        }
    } // TransportBuffer

    /// <summary>
    /// Integer helpers in big-endian order, most significant byte first; only the array's own index
    /// checks guard the offsets.
    /// </summary>
    internal class Utils
    {
        public static UInt16 SwapUInt16(byte[] data, int off)
        {
            // Bytes 0x12, 0x34 read as 0x1234.
            return (ushort)((data[off] << 8) | data[off + 1]);
        }

        public static void SwapUInt16(byte[] data, int off, UInt16 val)
        {
            data[off + 1] = (byte)(val & 0xff);
            data[off] = (byte)((val >> 8) & 0xff);
        }

        public static UInt32 SwapUInt32(byte[] data, int off)
        {
            // The 16-bit value read at off becomes the upper half.
            return ((UInt32)SwapUInt16(data, off) << 16) | ((UInt32)SwapUInt16(data, off + 2) & 0xffff);
        }

        public static UInt64 SwapUInt64(byte[] data, int off)
        {
            return ((UInt64)SwapUInt32(data, off) << 32) | ((UInt64)SwapUInt32(data, off + 4) & 0xffffffff);
        }

        /// <summary>
        /// Writes the most significant byte at off and the least at off + 7, the inverse of the
        /// 64-bit read.
        /// </summary>
        public static void SwapUInt64(byte[] data, int off, UInt64 val)
        {
            data[off + 7] = (byte)(val & 0xff);
            data[off + 6] = (byte)((val >> 8) & 0xff);
            data[off + 5] = (byte)((val >> 16) & 0xff);
            data[off + 4] = (byte)((val >> 24) & 0xff);
            data[off + 3] = (byte)((val >> 32) & 0xff);
            data[off + 2] = (byte)((val >> 40) & 0xff);
            data[off + 1] = (byte)((val >> 48) & 0xff);
            data[off + 0] = (byte)((val >> 56) & 0xff);
        }
    }
} // Proxy.Mono.Transport.Websockets
