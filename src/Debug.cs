/*
 * Holds the shared logger this assembly writes to, under the source name "PrxTransportWebSockets".
 */
namespace Proxy
{
	static internal class Debug
	{
		static internal Proxy.Mono.Utility.PrxLog.Logger Log = new Proxy.Mono.Utility.PrxLog.Logger("PrxTransportWebSockets");
	}
}
