using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View.Filters
{
    /// <sumary>
    /// Filtro por Kind
    /// </sumary>
    /// <seealso cref="Filter"/>
    /// <seealso cref="IItemTenderViewMap"/>
    /// <seealso cref="IMapper"/>
    public sealed class ItemTenderViewByKindFilter : Filter, IItemTenderViewMap
    {
    	
        /// <summary>
        /// True keeps tenders whose kind is in the list, and false keeps those whose kind is not.
        /// </summary>
        private readonly bool _areEqual;
        /// <summary>
        /// An empty array means no kind is listed, so areEqual true keeps nothing and false keeps
        /// everything.
        /// </summary>
        private readonly TenderKind[] _tenders;

        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="mapper"></param>
        /// <param name="tenders"></param>
        /// <param name="areEqual"></param>
        public ItemTenderViewByKindFilter(IMapper mapper, TenderKind[] tenders, bool areEqual)
            : base(mapper)
        {
            _tenders = tenders;
            _areEqual = areEqual;
        }

        /// <sumary>
        /// Retorna os elementos do mapeador
        /// </sumary>
        /// <returns></returns>
        public override IEnumerable<XElement> GetElements()
        {
            // The "kind" child is read as an int and checked against the listed kinds. The result
            // is then compared with _areEqual, so one filter serves both inclusion and exclusion.
            return _mapper.GetElements().Where(c => _areEqual == _tenders.Select(tender => tender.Kind).Contains(c.GetElement("kind", 0)));
        }
    }
}
