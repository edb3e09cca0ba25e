/*
 * Carries a single customer data version string as a public field.
 */
using System;

namespace ZaldeVio.Plugin.OffersClient
{
	class CustomerDataVersion
	{
		public string Version;
	}
}
