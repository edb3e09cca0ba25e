/*
 * Defines a "TaxTypeId" configuration section with one integer parameter keyed "taxId", which is
 * lowercase, unlike the "TaxId" key in TaxTypeConfig. The int constructor chains to the
 * parameterless one before setting the value.
 */
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using System.ComponentModel.Composition;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
		public class TaxTypeIdConfig : ConfigurationSectionHolder
		{
				public IntParameter TaxId = new IntParameter("taxId", "Type id from Tax type id list");

				public TaxTypeIdConfig()
						: base("TaxTypeId", "Holds a tax type id configuration section")
				{
				}

				public TaxTypeIdConfig(int taxId)
						: this()
				{
						TaxId.Value = taxId;
				}
		}
}
