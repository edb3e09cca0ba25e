/*
 * Abstraction for posting one encoded hit and returning its HTTP status.
 */
using System.Net;

namespace ZaldeVio.Plugin.ECommerceGoogleAnalytics
{
	public interface IGoogleAnalyticsPost
	{
		HttpStatusCode PostAnalyticsEvent(string url, string strPost);
	}
}
