/*
 * Declares a named group of parameters, which InitSection fills from Parameter children.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    using System.Collections.Generic;

    public interface IInitSection
    {
        string Name { get; set; }

        List<IInitParam> Params { get; set; }
    }
}
