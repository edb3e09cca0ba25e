/*
 * Holds two reducers over mapped XML. One lists hour increments, and the other reads two settings
 * from a View element.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce {
    using Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using System.Linq;

    public class HourIncrementReduce : Reducer<IEnumerable<HourIncrementItem>> {
        public HourIncrementReduce(IMapper mapper)
            : base(mapper) {
        }

        /// <summary>
        /// Takes the children of every HourIncrement descendant; a missing hour or increment
        /// attribute becomes 0.
        /// </summary>
        protected override IEnumerable<HourIncrementItem> Reduce(IEnumerable<XElement> elements) =>
            elements
                .Descendants("HourIncrement").Elements().Select(c => 
                    new HourIncrementItem(
                        c.GetAttribute("hour", 0), 
                        c.GetAttribute("increment", 0)));
    }

    public class AlridexViewReduce : Reducer<AlridexView>
    {
        public AlridexViewReduce(IMapper mapper)
            : base(mapper)
        {
        }

        /// <summary>
        /// Reads both values from the View child of the first element. When View is absent, both
        /// values are null because of the ?. operator.
        /// </summary>
        protected override AlridexView Reduce(IEnumerable<XElement> elements) =>
            new AlridexView(elements.FirstOrDefault().Element("View")?.GetAttribute("parkingLocation"),
                elements.FirstOrDefault().Element("View")?.GetAttribute("productionSide"));
    }
}
