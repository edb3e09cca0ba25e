/*
 * Builds one PointOfSaleItem from each struct under the response's data values. It folds that
 * struct's named members into the item the same way OpeningCloseStatusReduce folds its status:
 * each member sets one field, and values set earlier are kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose.Reduce
{
    public class PointsOfSaleReduce : Reducer<IEnumerable<PointOfSaleItem>>
    {
        public PointsOfSaleReduce(IMapper mapper) : base(mapper) { }

        protected override IEnumerable<PointOfSaleItem> Reduce(IEnumerable<XElement> elements)
        {
            // Descendants is used for member and data, so they may sit at any depth below
            // commandResponse. The Select is deferred and runs over the XML again each time the
            // result is enumerated.
            return elements.Elements("commandResponse").Descendants("member").Descendants("data").Elements("value")
                .Elements("struct").Select(c => c.Elements("member")
                .Aggregate(default(PointOfSaleItem), (accumulated, current) =>
                {
                    string posId = null;
                    decimal openingReading = default(decimal);
                    bool canOpenClose = false;
                    string state = null;
                    // The reason stays null unless a Reason member is seen, and the cast gives
                    // null for an unlisted id; the default seed's Reason is null as well.
                    Reason reason = null;

                    var element = current.GetElement("name", (string)null);
                    if (element.Equals("PosId"))
                    {
                        posId = current.Element("value").GetElement("string", string.Empty);
                    }
                    else if (element.Equals("OpeningReading"))
                    {
                        // The opening reading is read from a string element with 0.00m passed as
                        // the default, and an item keeps the first non-zero reading.
                        openingReading = current.Element("value").GetElement("string", 0.00m);
                    }
                    else if (element.Equals("CanOpenClose"))
                    {
                        canOpenClose = current.Element("value").GetElement<int>("i4", 0) == 1;
                    }
                    else if (element.Equals("State"))
                    {
                        state = current.Element("value").GetElement("string", string.Empty);
                    }
                    else if (element.Equals("Reason"))
                    {
                        reason = (Reason)current.Element("value").GetElement<int>("i4", 0);
                    }

                    // ?? keeps the first non-null Reason; for example, the members State Opened
                    // and then Reason 0 give State Opened and Reason UNDETERMINED.
                    return new PointOfSaleItem(accumulated.PosId == null ? posId : accumulated.PosId, accumulated.OpeningReading == decimal.Zero ? openingReading : accumulated.OpeningReading,
                        accumulated.CanOpenClose == false ? canOpenClose : accumulated.CanOpenClose, accumulated.State == null ? state : accumulated.State, accumulated.Reason ?? reason);
                }));
        }
    }
}
