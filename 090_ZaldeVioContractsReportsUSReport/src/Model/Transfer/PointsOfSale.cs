/*
 * Lists the points of sale from the POS map, each with its id, initial GT amount and status.
 * PointsOfSaleReduce reads the id and initialGT attributes, defaulting to an empty id and 0.00,
 * and each item it builds gets status OPLOGGED. The second item constructor sets another status,
 * with the initial GT fixed at zero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer
{
    public class PointsOfSale
    {
        public PointsOfSale(IPosMap mapper)
        {
            Values = mapper.Reduce<PointsOfSaleReduce>().Value;
        }

        public IEnumerable<PointsOfSaleItem> Values { get; }
    }

    public struct PointsOfSaleItem
    {
        public PointsOfSaleItem(string id, decimal initialGT) : this()
        {
            Id = id;
            InitialGT = initialGT;
            Status = PosStatus.OPLOGGED;
        }

        /// <summary>
        /// Chains to the first constructor, which sets OPLOGGED, then overwrites the status with
        /// the given one; for example, id "2" with any status yields InitialGT 0.00.
        /// </summary>
        public PointsOfSaleItem(string id, PosStatus status) : this(id, 0.00M)
        {
            Status = status;
        }

        public string Id { get; }
        public decimal InitialGT { get; }
        public PosStatus Status { get; private set; }
    }

    namespace Reduce
    {
        public class PointsOfSaleReduce : Reducer<IEnumerable<PointsOfSaleItem>>
        {
            public PointsOfSaleReduce(IMapper mapper) : base(mapper)
            {
            }

            protected override IEnumerable<PointsOfSaleItem> Reduce(IEnumerable<XElement> elements)
            {
                return elements.Select(
                    c => new PointsOfSaleItem(c.GetAttribute("id", string.Empty),
                        c.GetAttribute("initialGT", 0.00M)));
            }
        }
    }
}
