using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    /// <summary>
    /// Reducer class for reducing duplicated registers.
    /// </summary>
    public class RegistersReduce : Reducer<IEnumerable<RegisterItem>>
    {
        public RegistersReduce(IMapper mapper) : base(mapper) { }

        /// <summary>
        /// Reduce duplicate elements
        /// </summary>
        /// <param name="elements">Xml Elements</param>
        /// <returns>Unique and valid <see cref="Model.Cashier.RegisterItem"/></returns>
        protected override IEnumerable<RegisterItem> Reduce(IEnumerable<XElement> elements)
        {
            // Yields one RegisterItem per element, with no merging of repeated ids. A missing id
            // becomes an empty string and a missing finalGT becomes zero. The result is lazy, so
            // it is re-evaluated on each enumeration.
            return elements.Select(c => new RegisterItem(c.GetAttribute("id", string.Empty),
                                                         c.GetAttribute("finalGT", default(decimal))));
        }
    }
}
