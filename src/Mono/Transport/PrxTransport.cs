namespace Proxy.Mono.Transport {
    /// <summary>
    /// Base class of the transports.
    /// </summary>
    public class PrxTransport
    {
        public class DispatchEntry
        {
        }
    }
} // Proxy.Mono.Transport
