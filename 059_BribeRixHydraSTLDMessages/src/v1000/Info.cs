/*
 * Copies the lowercase code and data attributes of one info element as strings, each null when
 * absent.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Info : IInfo
    {
        public Info(XElement info)
        {
            code = (string)info.Attribute("code");
            data = (string)info.Attribute("data");
        }
        public string code { get; set; }
        public string data { get; set; }
    }
}
