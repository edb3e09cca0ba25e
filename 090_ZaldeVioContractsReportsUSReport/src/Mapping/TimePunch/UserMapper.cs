/*
 * Selects User elements at any depth under the source's elements, not only direct children, typed
 * as a user map.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch
{
    public class UserMapper 
        :ElementMapper, IUserMap
    {
        #region Constructors
         
        public UserMapper(IUserSource context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Descendants("User");
        }

        #endregion
    }
}
