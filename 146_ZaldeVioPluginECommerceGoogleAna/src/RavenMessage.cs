/*
 * Stored document holding one translated query string until it posts successfully.
 */
namespace ZaldeVio.Plugin.ECommerceGoogleAnalytics
{
	public class RavenMessage
	{
		public string Message { get; set; }
	}
}
