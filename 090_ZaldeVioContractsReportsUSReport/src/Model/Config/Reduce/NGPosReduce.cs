/*
 * Maps each element to an NGPosItem. The id is cut to the two characters at index 5, so "ABCDE12X"
 * gives "12". Substring throws if the id has fewer than 7 characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Config.Reduce
{
    public class NGPosReduce : Reducer<IEnumerable<NGPosItem>>
    {
        public NGPosReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override IEnumerable<NGPosItem> Reduce(IEnumerable<XElement> elements)
        { 
            // The ?. chain yields null for all four service values when CodService is missing. It
            // yields null for the last two when NGCOD is missing, and NGPosItem turns these nulls
            // into "N"/"N/A". Select is deferred.
            return elements.Select(c =>
                 new NGPosItem(
                     c.GetAttribute<string>("id", null).Substring(5, 2),
                     c.GetAttribute("online", false),
                     c.Element("CodService")?.GetAttribute<string>("id", null),
                     c.Element("CodService")?.GetAttribute("alive", false),
                       c.Element("CodService")?.Element("NGCOD")?.GetAttribute<string>("id", null),
                     c.Element("CodService")?.Element("NGCOD")?.GetAttribute("alive", false))
                     );
        }
    }
}
