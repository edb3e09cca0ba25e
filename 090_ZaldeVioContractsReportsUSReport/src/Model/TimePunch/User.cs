/*
 * Exposes the users with their time punches, built once by reducing the user map with UserReduce
 * when constructed; the list is fixed afterwards.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.TimePunch.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.TimePunch
{
    public class User
    {
        public User(IUserMap mapper)
        {
            Values = mapper.Reduce<UserReduce>().Value;
        }

        public IEnumerable<UserItem> Values { get; }
    }
}
