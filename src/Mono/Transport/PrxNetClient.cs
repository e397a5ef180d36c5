/*
 * Defines the client exception, which carries a message, a Fatal flag and an optional numeric
 * error code.
 */
using System;

namespace Proxy.Mono.Transport {
    public class PrxNetClient
    {
        public enum ClientStates
        {
        }

        public class PrxNetClientException : Exception
        {
            public PrxNetClientException(string message, bool fatal) : base(message)
            {
                Fatal = fatal;
            }

            /// <summary>
            /// Chains to the two-argument constructor, which sets Fatal. ErrorCode is only set
            /// here, so it stays null when the shorter constructor is used.
            /// </summary>
            public PrxNetClientException(string message, int errorCode, bool fatal) : this(message, fatal)
            {
                ErrorCode = errorCode;
            }

            public int? ErrorCode { get; private set; }

            /// <summary>
            /// True when the connection cannot go on after this error.
            /// </summary>
            public bool Fatal { get; private set; }
        }
    }
} // Proxy.Mono.Transport
