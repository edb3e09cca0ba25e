/*
 * Defines a "TaxType" configuration section that pairs an integer "TaxId" parameter with a decimal
 * "TaxRate" parameter. The two-argument constructor first runs the parameterless one, which names
 * the section, and then sets both values.
 */
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using System.ComponentModel.Composition;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
		public class TaxTypeConfig : ConfigurationSectionHolder
		{
				public IntParameter TaxId = new IntParameter("TaxId", "Tax id from tax type");

				public DecimalParameter TaxRate = new DecimalParameter("TaxRate", "Tax rate from tax type");

				public TaxTypeConfig()
						: base("TaxType", "Holds a Tax type configuration section")
				{
				}

				public TaxTypeConfig(int taxId, decimal taxRate)
						: this()
				{
						TaxId.Value = taxId;
						TaxRate.Value = taxRate;
				}
		}
}
