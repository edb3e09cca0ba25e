/*
 * Factory for the root mapper of each report's chain. Every method builds a new root mapper over
 * the same ComposeContext, so nothing is cached here and repeated calls return separate instances.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class XmlRootMapper : IMapperFactory
    {
        #region Fields
        
        /// <summary>
        /// The single context shared by every root mapper this factory builds; it is never replaced
        /// after construction.
        /// </summary>
        private readonly ComposeContext _context;

        #endregion

        #region Builders

        public XmlRootMapper(ComposeContext context)
        {
            _context = context;
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Like every method here, passes _context unchanged and keeps no reference to the result.
        /// </summary>
        public IOpenOrdersRootMap OpenOrdersRoot()
        {
            return new OpenOrdersMapper(_context);
        }

        public ICashRootMap CashRoot()
        {
            return new CashRootMapper(_context);
        }

        public IProductMixRootMap ProductMixRoot()
        {
            return new ProductMixRootMapper(_context);
        }

        public IHourlySalesRootMap HourlySalesRoot()
        {
            return new HourlySalesRootMapper(_context);
        }

        public IConfigRootMap ConfigRoot()
        {
            return new ConfigRootMapper(_context);
        }

        public IPosRootMap PosListRoot()
        {
            return new PosRootMapper(_context);
        }

        /// <summary>
        /// The five SOS methods return the same ISosRootMap interface, so the method called, not
        /// the return type, selects the variant.
        /// </summary>
        public ISosRootMap SosDTRoot()
        {
            return new SosDTRootMapper(_context);
        }

        public ISosRootMap SosWTRoot()
        {
            return new SosWTRootMapper(_context);
        }

        public ISosRootMap SosFCRoot()
        {
            return new SosFCRootMapper(_context);
        }

        public ISosRootMap SosCBBRoot()
        {
            return new SosCBBRootMapper(_context);
        }

        public ISosRootMap SosMFYRoot()
        {
            return new SosMFYRootMapper(_context);
        }

        /// <summary>
        /// TimePunchRootMapper reads the TIMEPUNCH document while being constructed, so that data
        /// must be in the context before this call.
        /// </summary>
        public ITimePunchRootMap TimePunchRoot()
        {
            return new TimePunchRootMapper(_context);
        }

        public IViewRootMap ViewRoot()
        {
            return new ViewRootMapper(_context);
        }

        /// <summary>
        /// Returns an ITLDRootMapper, the one result here whose interface name ends in Mapper
        /// rather than Map.
        /// </summary>
        public ITLDRootMapper ViewTldNode()
        {
            return new TLDRootMapper(_context);
        }

        public IAlridexViewRootMap AlridexViewRoot()
        {
            return new AlridexViewRootMapper(_context);
        }
        
        #endregion
    }
}
