/*
 * Lists the ids of offline POS entries: PosOffline narrows the cash mapping to offline POS
 * elements and PosOffLineReduce maps each element to its id attribute.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Framework;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class PosOffline
    {
        public IEnumerable<string> Values { get; private set; }

        public PosOffline (ICashPosMap mapper)
        {
            // No extra projection is needed here because the reducer already yields strings.
            Values = mapper.WherePosOffLine().Reduce<PosOffLineReduce> ().Value;
        }
    }

    public class PosOffLineReduce : Reducer<IEnumerable<string>>
    {
        public PosOffLineReduce(IMapper mapper) : base(mapper) {}

        protected override IEnumerable<string> Reduce (IEnumerable<XElement> elements)
        {
            // An element without an id attribute contributes null to the sequence rather than
            // being skipped.
            return elements.Select (
                        selector: c => c.GetAttribute (
                            "id",
                            null
                        )
                    );
        }
    }
}
