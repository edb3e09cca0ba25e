/*
 * Collects every direct TenderFlag child, in document order, into a list of TenderFlag objects;
 * with no such children the list is empty, not null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TenderFlags : ITenderFlags
    {
        public TenderFlags(XElement tenderFlagsXml)
        {
            tenderFlag = tenderFlagsXml
                .Elements("TenderFlag")
                .Select(element => new TenderFlag(element) as ITenderFlag)
                .ToList();

        }
        public List<ITenderFlag> tenderFlag { get; set; }
    }
}
