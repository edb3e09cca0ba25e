/*
 * Declares a "TaxChain" section: a chain id that defaults to "0", a rule string that defaults to
 * empty, and a list of tax type id subsections. Unlike the list, TaxChainId and Rule are writable
 * fields, so the parameter objects themselves can be replaced after construction.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
    public class TaxChainConfig : ConfigurationSectionHolder
    {
        public StringParameter TaxChainId;
        public StringParameter Rule;
        public readonly ListSectionHolder<TaxTypeIdConfig> TaxTypeId;

        public TaxChainConfig(): base("TaxChain", "Holds Tax Chain a configuration section")
        {  
            TaxChainId = new StringParameter("TaxChainId", "Id from Tax Chain")
            {
                DefaultValue = "0"
            };
            
            Rule = new StringParameter("Rule", "Rule from Tax Chain")
            {
                DefaultValue = ""
            };

            // The field is named TaxTypeId, but the list is registered under the plural key
            // "TaxTypeIds", which is the name configuration uses.
            TaxTypeId = new ListSectionHolder<TaxTypeIdConfig>("TaxTypeIds", "Type id list from Tax Chain")
            {
                DefaultElements = new List<TaxTypeIdConfig>()
            };

        }
    }
}
