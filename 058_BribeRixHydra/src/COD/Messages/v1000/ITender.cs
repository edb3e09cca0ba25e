/*
 * Declares one tender entry, whose Code, Kind and Name are text while Quantity and Value are
 * numbers.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface ITender
    {
        string Code { get; set; }

        string Kind { get; set; }

        string Name { get; set; }

        int Quantity { get; set; }

        decimal Value { get; set; }
    }
}
