/*
 * Reads a name and value pair from the matching attributes of one element and keeps both as text.
 * A missing attribute throws NullReferenceException.
 */
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class InitParam : IInitParam
    {
        public InitParam(XElement param)
        {
            this.Name = param.Attribute("name").Value;
            this.Value = param.Attribute("value").Value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
