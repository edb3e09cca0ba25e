/*
 * Fills a report model from a ComposeContext in one FillFrom call, using the SosMFY root that the
 * mapper returns. Header values come first, then the hour increment, then three checks on that
 * root. Only if none throws are the hour segment, preset table, hourly sales and totals built. A
 * caught exception ends the fill and stores its message in one of two string properties.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Mfy;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Extension.Reports.USSosReports.ViewModel.Sos
{
    public class SosMfyViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public PrintDate PrintDate { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public SalesByHour Sales { get; private set; }
        public TotalSaleByHour TotalSales { get; private set; }
        public PresetTable PresetTable { get; private set; }
        public string ErrorMessage { get; private set; }
        public string NoDataForRequestedErrorMessage { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            try
            {
                XmlRootMapper mapper = new XmlRootMapper(context);
                // These three header values are assigned before any check, so the view still has
                // them when a check throws.
                ReportConfig = new ReportConfig(mapper.ConfigRoot());
                DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
                PrintDate = new PrintDate(mapper.CashRoot());

                ISosRootMap sosRoot = mapper.SosMFYRoot();

                // The increment is read from the config custom data before the checks run, and the
                // hour segment and the sales later share it.
                HourIncrement hourIncrement = new HourIncrement(mapper.ConfigRoot().CustomData());

                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(sosRoot));
                Validation.ThrowsIfIsNotValid(new NoDataByDateValidation(sosRoot));
                // A throw from any check skips the remaining checks and every assignment below,
                // which leaves those properties unset.
                Validation.ThrowsIfIsNotValid(new NoDataForRequestedValidation(sosRoot.StoreTotals()));

                HourSegment hourSegment = new HourSegment(sosRoot.DayPartitioning(), hourIncrement);

                PresetTable = new PresetTable(sosRoot.PresetsTable(), context.NodeConfig);

                // Hourly sales here are built from the store totals, the hour segment and the
                // increment alone. The preset table set above is exposed to the view but is not
                // passed in.
                Sales = new SalesByHour(sosRoot.StoreTotals(), hourSegment, hourIncrement);
                TotalSales = new TotalSaleByHour(Sales);
            }
            catch (NoDataForRequestedException e)
            {
                // An exception that matches this first catch is handled here and never reaches the
                // ApplicationException handler below.
                NoDataForRequestedErrorMessage = e.Message;
            }
            catch (ApplicationException e)
            {
                ErrorMessage = e.Message;
            }
        }
    }
}
