/*
 * Declares one order line: its flags, promotion quantity, position, and the product tree it holds.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IItem
    {
        bool Voided { get; set; }

        int QtyPromo { get; set; }

        bool CurrentSelected { get; set; }

        int Index { get; set; }

        IProduct Product { get; set; }
    }
}
