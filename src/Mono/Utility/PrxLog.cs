/*
 * Defines a logger that keeps only the tag string given when it is created.
 */
namespace Proxy.Mono.Utility {
    public class PrxLog
    {
        public class Logger
        {
            public Logger(string tag)
            {
                Tag = tag;
            }

            public string Tag { get; private set; }
        }
    }
} // Proxy.Mono.Utility
