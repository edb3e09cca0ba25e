/*
 * Defines a configuration section named "TaxTable" that holds two list subsections, "TaxTypes" and
 * "TaxChains". Each list starts with an empty default list, so the section has no entries until
 * configuration supplies them.
 */
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
	public class TaxTableConfig : ConfigurationSectionHolder
	{
		public readonly ListSectionHolder<TaxTypeConfig> TaxType = new ListSectionHolder<TaxTypeConfig>("TaxTypes", "TaxType list from Taxtable")
		{
			DefaultElements = new List<TaxTypeConfig>()
		};

		public readonly ListSectionHolder<TaxChainConfig> TaxChain = new ListSectionHolder<TaxChainConfig>("TaxChains", "Tax Chain list from Taxtable")
		{
			DefaultElements = new List<TaxChainConfig>()
		};

		public TaxTableConfig()
			: base("TaxTable", "Holds a Tax table configuration section")
		{
		}
	}
}
