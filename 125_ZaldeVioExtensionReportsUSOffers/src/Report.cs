/*
 * Six report classes are defined here, and each is exported through MEF under the
 * IReportsExtension contract. Each class only closes USReportsBaseReport over one view model type
 * and adds no members of its own. The view model type argument is the only thing that sets one
 * report apart from another.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USOffers.ViewModel.Offers;
using ZaldeVio.Extension.Reports.USOffers.Template;
using ZaldeVio.Extension.Reports.USOffers.ViewModel;

namespace ZaldeVio.Extension.Reports.USOffers
{
    /// <summary>
    /// The Export attribute is what lets MEF composition find this class under the
    /// IReportsExtension contract; without it, no importer of that contract receives the report.
    /// </summary>
    [Export(typeof (IReportsExtension))]
    public class GrillSlip :
        USReportsBaseReport<GrillSlipViewModel>
    {
        public GrillSlip()
        {
        }
    }

    [Export(typeof (IReportsExtension))]
    public class OffersDetailsReport : USReportsBaseReport<OffersDetailsViewModel>
    {
        public OffersDetailsReport()
        {
        }
    }

    [Export(typeof (IReportsExtension))]
    public class ReportCurrentDayOffers : USReportsBaseReport<CurrentDayOffersViewModel>
    {
        public ReportCurrentDayOffers()
        {
        }
    }

    /// <summary>
    /// The SW reports bind to the store-wide view models, which add Pod, PosOffline and PosLogged
    /// to the offer data of their counterparts.
    /// </summary>
    [Export(typeof (IReportsExtension))]
    public class ReportCurrentDayOffersSW : USReportsBaseReport<CurrentDayOffersStoreWideViewModel>
    {
        public ReportCurrentDayOffersSW()
        {
        }
    }

    [Export(typeof (IReportsExtension))]
    public class ReportOffersByDate : USReportsBaseReport<OffersByDateViewModel>
    {
        public ReportOffersByDate()
        {
        }
    }

    [Export(typeof (IReportsExtension))]
    public class ReportOffersByDateSW : USReportsBaseReport<OffersByDateSWViewModel>
    {
        public ReportOffersByDateSW()
        {
        }
    }
}
