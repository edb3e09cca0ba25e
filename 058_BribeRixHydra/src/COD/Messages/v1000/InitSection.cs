/*
 * Reads a named section from an element and turns each direct Parameter child into an InitParam,
 * in document order. A section without Parameter children gets an empty list, not null.
 */
using BribeRix.Hydra.COD.Messages.v1000;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class InitSection : IInitSection
    {
        public InitSection(XElement section)
        {
            this.Name = section.Attribute("name").Value;
            this.Params = section.Elements("Parameter").Select(item => new InitParam(item) as IInitParam).ToList();
        }

        public string Name { get; set; }

        public List<IInitParam> Params { get; set; }
    }
}
