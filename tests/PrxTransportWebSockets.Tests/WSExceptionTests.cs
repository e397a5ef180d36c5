/*
 * Checks that the websocket exceptions are caught as PrxNetClientException and keep their message,
 * error code and Fatal flag.
 */
using System;
using Proxy.Mono.Transport;
using Proxy.Mono.Transport.Websockets;
using Xunit;

namespace PrxTransportWebSockets.Tests {
    public class WSExceptionTests
    {
        [Fact]
        public void ClosedConnectionReachesCallerAsClientException()
        {
            // A close frame produces a fixed message, no error code and a fatal error.
            var e = Catch(() => { throw new WSConnectionClosedException(); });
            Assert.Equal("Got 'close' frame.", e.Message);
            Assert.Null(e.ErrorCode);
            Assert.True(e.Fatal);
        }

        [Fact]
        public void ErrorCodeIsKept()
        {
            // The explicit code 1002 must survive as ErrorCode, and the error is still fatal.
            var e = Catch(() => { throw new WSException("Bad frame.", 1002); });
            Assert.Equal("Bad frame.", e.Message);
            Assert.Equal(1002, e.ErrorCode);
            Assert.True(e.Fatal);
        }

        /// <summary>
        /// ThrowsAny also accepts derived exception types, so this passes for websocket subclasses
        /// and returns them typed as the base class.
        /// </summary>
        private static PrxNetClient.PrxNetClientException Catch(Action action)
        {
            return Assert.ThrowsAny<PrxNetClient.PrxNetClientException>(action);
        }
    }
} // PrxTransportWebSockets.Tests
