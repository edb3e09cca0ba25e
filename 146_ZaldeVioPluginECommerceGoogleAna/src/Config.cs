/*
 * Declares the plugin's configuration section with five named parameters, which the analytics
 * component reads at start-up to choose server mode, target url, tracking id and custom index
 * mappings.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.ECommerceGoogleAnalytics
{
	public class Config : ConfigurationSectionHolder
	{
		public readonly StringParameter idGoogle;
		public readonly StringParameter urlGoogle;
		public readonly BooleanParameter IsServerMode;
		public readonly StringParameter customMetrics;
		public readonly StringParameter customDimensions;

		public Config() : base("ECommerceGoogleAnalytics", "ECommerce Google Analytics Configuration Section")
		{
			idGoogle = new StringParameter("idGoogle", "The google analytics tracking Id: UA-XXXX-Y");
			urlGoogle = new StringParameter("urlGoogle", "The google analytics request url");
			IsServerMode = new BooleanParameter("IsServerMode", "Runs in Waystation node") { DefaultValue = true };
			// Expected as key=value pairs joined by '&'; pairs without exactly one '=' are dropped
			// when parsed.
			customMetrics = new StringParameter("customMetrics", "Configuration of custom metrics");
			customDimensions = new StringParameter("customDimensions", "Configuration of custom dimensions");
		}
	}
}
