/*
 * Data holder grouping a CcmCode and CcmLine with a NewCcm flag and the list of CcmAction entries
 * tied to them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZaldeVio.Plugin.AutoBundling
{
    [ExcludeFromCodeCoverage]
    internal class BundleItemAction
    {
        public int CcmCode { get; set; }
        public int CcmLine { get; set; }
        public bool NewCcm;
        public List<CcmAction> Actions;
    }
}
