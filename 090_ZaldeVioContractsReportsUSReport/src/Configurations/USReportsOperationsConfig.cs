/*
 * Exported through MEF as an IConfigurationSection, the "USReportsOperations" section combines a
 * CommonConfig instance with a "ReportsNodes" list of ReportsNodeConfig entries that defaults to
 * empty.
 */
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
    [Export(typeof(IConfigurationSection))]
    public class USReportsOperationsConfig : ConfigurationSectionHolder, ICloneable
    {
        public CommonConfig Common = new CommonConfig();

        public readonly ListSectionHolder<ReportsNodeConfig> ReportsNodes = new ListSectionHolder<ReportsNodeConfig>("ReportsNodes", "Configuration that is specific for each service node.")
        {
            DefaultElements = new List<ReportsNodeConfig>()
        };

	    public USReportsOperationsConfig()
            : base("USReportsOperations", "")
	    {
	    }

	    #region ICloneable Members

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so the clone shares the same Common and
		/// ReportsNodes objects with the original, and changes to them show in both.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion
	}
}
