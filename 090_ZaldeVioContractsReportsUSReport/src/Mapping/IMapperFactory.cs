/*
 * Factory contract that returns one root map object for each report area, each typed by the map
 * interface from that area's namespace. The five Sos methods share the ISosRootMap return type, so
 * a caller picks the variant by which method it calls. ViewTldNode is the only member that returns
 * an ITLDRootMapper instead of a root map.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
	public interface IMapperFactory
	{
		ITimePunchRootMap TimePunchRoot();

		ISosRootMap SosFCRoot();

		ISosRootMap SosWTRoot();

		ISosRootMap SosCBBRoot();

		ISosRootMap SosMFYRoot();

        ISosRootMap SosDTRoot();

		IOpenOrdersRootMap OpenOrdersRoot();

		IPosRootMap PosListRoot();

		ICashRootMap CashRoot();

		IProductMixRootMap ProductMixRoot();

		IHourlySalesRootMap HourlySalesRoot();

        IConfigRootMap ConfigRoot();

        IViewRootMap ViewRoot();

        ITLDRootMapper ViewTldNode();
    }
}
