/*
 * Declares one name and value pair, both held as text.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IInitParam
    {
        string Name { get; set; }

        string Value { get; set; }
    }
}
