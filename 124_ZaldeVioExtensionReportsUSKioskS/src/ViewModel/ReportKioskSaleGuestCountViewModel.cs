/*
 * Builds the data for a kiosk guest count report by mapping the composed context through one XML
 * mapper factory. It fills in the report config, print date, date and time formats, pod, offline
 * and logged POS state, and then the per-kiosk and store-wide guest count figures. FillFrom must
 * run before any property is read; until then, and for every step it does not reach, the
 * properties stay null. On any failure it sets HasErrors and rethrows.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.KioskReport;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount;

namespace ZaldeVio.Extension.Reports.USKioskSaleGuestCountReports.ViewModel
{
    public class ReportKioskSaleGuestCountViewModel : IViewModel
    {
        public bool HasErrors { get; private set; }

        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public Pod Pod { get; private set; }

        public PosOffline PosOffline { get; private set; }

        public PosLogged PosLogged { get; private set; }

        public IEnumerable<PosInfoForKioskGuestCount> PosDetailsForKioskCount { get; private set; }

        public PosInfoForKioskGuestCount PosDetailsStoreWide { get; private set; }

        public StorewideTransactionCalculations storeWideObject { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            try
            {
                // Every map read below comes from this one factory over the same context.
                IMapperFactory factory = new XmlRootMapper(context);

                ICashRootMap cashRoot = factory.CashRoot();
                IConfigRootMap configRoot = factory.ConfigRoot();

                configRoot.CustomData();

                ReportConfig = new ReportConfig(configRoot, cashRoot.Pos());

                PrintDate = new PrintDate(cashRoot);

                DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

                Pod = new Pod(factory.CashRoot());

                ICashPosMap posDetails = factory.CashRoot().Pos();
                PosOffline = new PosOffline(posDetails);
                PosLogged = new PosLogged(posDetails);

                // The view node collection is reduced to a single result whose Value holds both
                // the per-kiosk list and the store-wide totals.
                PosDetailsAndStoreWideDetailsForKioskGuestCount storeWideReduced = factory
                 .ViewTldNode()
                 .Nodes()
                 .Reduce();

                var detailsForKioskCount = new PosDetailsForKioskCount(storeWideReduced?.Value);

                // When Value is null, storeWideObject, PosDetailsForKioskCount and
                // PosDetailsStoreWide stay null while the properties assigned above keep their
                // values.
                if (storeWideReduced.Value != null)
                {
                    storeWideObject = storeWideReduced.Value;                    

                    PosDetailsForKioskCount = storeWideObject?.Kiosk;

                    PosDetailsStoreWide = storeWideObject?.StoreWide;
                }
            }
            catch (Exception ex)
            {
                // HasErrors is set before rethrowing, so a caller can tell that properties filled
                // before the failing step make up only part of the data.
                HasErrors = true;

                // The caller receives the inner exception of whatever was caught, or the caught
                // exception itself when it has no inner exception.
                if (ex.InnerException == null)
                {
                    throw;
                }

                throw ex.InnerException;
            }
        }


    }
}
