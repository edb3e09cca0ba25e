using System.Xml.Linq;

namespace ZaldeVio.Plugin.Np6Integrator
{
	internal partial class OffersExtension
	{
		private int RetrieveCustomerByMobileCode(XElement message, out string response)
		{
			return RetrieveCustomerByCode(message, OffersClient.RetrieveCustomerByMobileCode, "RetrieveCustomerByMobileCode", out response);
		}

		private int RetrieveCustomerByValleroRandomCode(XElement message, out string response)
		{
			return RetrieveCustomerByCode(message, OffersClient.RetrieveCustomerByValleroRandomCode, "RetrieveCustomerByValleroRandomCode", out response);
		}
	}
}
