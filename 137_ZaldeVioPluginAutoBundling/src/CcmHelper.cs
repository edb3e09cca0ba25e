/*
 * Three linked data classes with no logic: a CcmHelper owns a list of ChoiceHelper entries, each
 * wrapping one ProductDbComponent choice and recording its solved state through a list of
 * SolvedProduct entries.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.AutoBundling
{
    [ExcludeFromCodeCoverage]
    internal class CcmHelper
    {
        public int Code;
        public bool Complete;
        public bool NewCcm;
        public int CcmLine;
        public List<ChoiceHelper> ChoiceList;
    }

    [ExcludeFromCodeCoverage]
    internal class ChoiceHelper
    {
        public ProductDbComponent Choice;
        public bool Solved;
        public int SolvedItems;

        public List<SolvedProduct> SolvedByProduct;

        public bool IsMandatory { get; set; }
    }

    [ExcludeFromCodeCoverage]
    internal class SolvedProduct
    {
        public int Code;
        public int Quantity;
        public bool IsMandatory;
        public int ProductItemCode;
        /// <summary>
        /// Counter kept apart from Quantity, so the quantity recorded for a product and the
        /// quantity inserted can differ.
        /// </summary>
        public int InsertedQty;
    }
}
