/*
 * Configures the binding used by LrsDriver's channel factory so that Basic credentials go in HTTP
 * headers without requiring HTTPS. It allows one minute to open or close a channel and ten minutes
 * to send or receive.
 */
namespace ZaldeVio.Driver.TableLocatorLRS
{
	using System;
	using System.ServiceModel;
	using System.Xml;

	internal class LrsWebHttpBinding : WebHttpBinding
	{
		public LrsWebHttpBinding()
		{
			Name = "WebHttoBinding_ILrsService";
			CloseTimeout = new TimeSpan(0, 1, 0);
			OpenTimeout = new TimeSpan(0, 1, 0);
			ReceiveTimeout = new TimeSpan(0, 10, 0);
			SendTimeout = new TimeSpan(0, 10, 0);
			BypassProxyOnLocal = false;
			HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
			UseDefaultWebProxy = true;
			AllowCookies = false;

			// These limits bound the nesting depth and string and array sizes the reader accepts
			// in a reply.
			ReaderQuotas = new XmlDictionaryReaderQuotas
			{
				MaxDepth = 32,
				MaxStringContentLength = 8192,
				MaxArrayLength = 16384,
				MaxBytesPerRead = 4096,
				MaxNameTableCharCount = 16384
			};

			Security = new WebHttpSecurity
			{
				Mode = WebHttpSecurityMode.TransportCredentialOnly,
				Transport = new HttpTransportSecurity
				{
					ClientCredentialType = HttpClientCredentialType.Basic
				}
			};
		}
	}
}
