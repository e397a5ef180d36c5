/*
 * For each command-line argument, the program encodes it as UTF-8 into a TransportBuffer's free
 * space, writes a two-byte header directly in front of it, and prints the whole frame as hex. It
 * then catches a websocket disconnect exception through the client exception type. Last, it builds
 * an HTTP 101 response header with an Upgrade field and prints it.
 */
using System;
using System.Text;
using Proxy.Mono.Transport;
using Proxy.Mono.Transport.Websockets;

namespace Example {
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var buffer = new TransportBuffer(1024, 14);
            foreach (var word in args)
            {
                // Clear empties the buffer so that each word is framed alone and is not appended
                // after the previous one.
                buffer.Clear();
                var free = buffer.FreeSpace();
                int size = Encoding.UTF8.GetBytes(word, 0, word.Length, free.Array, free.Offset);
                buffer.PushBack(size);

                // The header occupies the two bytes just before the data, inside the 14-byte
                // reserve.
                var header = buffer.Header(2);
                header.Array[header.Offset] = 0x81;
                header.Array[header.Offset + 1] = (byte)size;

                // HeaderAndData returns one contiguous segment from the header start to the data
                // end, so one print shows the whole frame.
                var frame = buffer.HeaderAndData(2);
                Console.WriteLine(BitConverter.ToString(frame.Array, frame.Offset, frame.Count).Replace('-', ' '));
            }

            try
            {
                throw new WSDisconnectedException();
            }
            catch (PrxNetClient.PrxNetClientException e)
            {
                Console.WriteLine("{0} fatal: {1}", e.Message, e.Fatal);
            }

            var fields = new HeaderFieldsWithValues();
            fields.Fields["Upgrade"] = new ValuesCollection();
            fields.Fields["Upgrade"].Values.Add("websocket");
            var response = new HTTPResponseHeader("HTTP/1.1", "101", "Switching Protocols", fields);
            Console.WriteLine("{0} {1} {2}", response.Version, response.Code, response.Reason);
            foreach (var field in response.Fields.Fields)
            {
                Console.WriteLine("{0}: {1}", field.Key, string.Join(", ", field.Value.Values));
            }
        }
    }
} // Example
