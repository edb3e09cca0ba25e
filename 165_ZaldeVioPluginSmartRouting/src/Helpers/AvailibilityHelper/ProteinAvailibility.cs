/*
 * Pairs a protein type with a mutable count of cells available for it; ToString shows "type:count"
 * for debugging.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    using System.Diagnostics.CodeAnalysis;

    internal class ProteinAvailibility
    {
        public int AvailableCount;

        public ProteinAvailibility(string proteinType)
        {
            this.ProteinType = proteinType;
        }

        public string ProteinType { get; }

        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return this.ProteinType + ":" + this.AvailableCount;
        }
    }
}
