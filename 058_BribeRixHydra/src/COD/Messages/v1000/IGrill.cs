/*
 * Declares the grill entry that Grill fills from XML and IProduct.Grills holds. DefQty is text
 * while Qty is an integer, and both alternate fields may be null.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IGrill
    {
        int Modifiers { get; set; }

        string DefQty { get; set; }

        int Qty { get; set; }

        int Code { get; set; }

        ProductClass Class { get; set; }

        ProductFamily Family { get; set; }

        decimal UnitPrice { get; set; }

        decimal TotalPrice { get; set; }

        decimal TotalTax { get; set; }

        string Name { get; set; }

        string AlternateLanguage { get; set; }

        string AlternateName { get; set; }
    }
}
