/*
 * Declares a product line with prices and names, plus two child lists that make it a tree of
 * nested products and grill entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IProduct
    {
        int Qty { get; set; }

        int Code { get; set; }

        string Name { get; set; }

        ProductClass Class { get; set; }

        ProductFamily Family { get; set; }

        decimal UnitPrice { get; set; }

        decimal TotalPrice { get; set; }

        decimal TotalTax { get; set; }

        /// <summary>
        /// Product leaves this at zero when there is no ReferencePrice element.
        /// </summary>
        decimal ReferencePrice { get; set; }

        string AlternateLanguage { get; set; }

        string AlternateName { get; set; }

        List<IProduct> Products { get; set; }

        List<IGrill> Grills { get; set; }
    }
}
