/*
 * Maps each user element to a UserItem with its id (default 0), name (default null) and the time
 * punches found under that element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.TimePunch.Reduce
{
    public class UserReduce : Reducer<IEnumerable<UserItem>>
    {
        public UserReduce(IMapper mapper)
        {
            Reduce(mapper);
        }

        protected override IEnumerable<UserItem> Reduce(IEnumerable<XElement> elements)
        {
            return elements.Select(c =>
                new UserItem(c.GetAttribute("id", 0), c.GetAttribute<string>("name", null),
                    new UserNodeMapper(c).Time().Reduce<TimeReduce>().Value));
        }
    }
}
