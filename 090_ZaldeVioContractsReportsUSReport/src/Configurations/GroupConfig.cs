/*
 * Describes one "Group" configuration section: a name, a mutual-exclusion flag, minimum and
 * maximum quantities and a charge threshold, each a parameter object created by a field
 * initializer. The parameterless constructor gives an empty section, and the five-argument
 * constructor chains to it before filling in values.
 */
using System.Linq;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
    public class GroupConfig : ConfigurationSectionHolder
    {
        public StringParameter Name = new StringParameter("Name", "Name from group");
        public BooleanParameter MutuallyExclusive = new BooleanParameter("MutuallyExclusive", "MutuallyExclusive from Group");
        public IntParameter MinQuantity = new IntParameter("MinQuantity", "MinQuantity from Group");
        public IntParameter MaxQuantity = new IntParameter("MaxQuantity", "MaxQuantity from Group");
        public IntParameter ChargeThreshold = new IntParameter("ChargeThreshold", "ChargeThreshold from Group");

        public GroupConfig()
            : base("Group", "Holds a Group configuration section")
        {

        }


        /// <summary>
        /// Field initializers run before any constructor body, so Name and the other parameters
        /// already exist when their values are assigned here.
        /// </summary>
        public GroupConfig(string name, bool mutuallyExclusive, int minQuantity, int maxQuantity, int chargeThreshold) : this()
        {
            Name.Value = name;
            MutuallyExclusive.Value = mutuallyExclusive;
            MinQuantity.Value = minQuantity;
            MaxQuantity.Value = maxQuantity;
            ChargeThreshold.Value = chargeThreshold;
        }

    }
}
