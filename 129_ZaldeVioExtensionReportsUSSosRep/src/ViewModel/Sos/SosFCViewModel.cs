/*
 * Fills a report model from a ComposeContext in one FillFrom call. An XmlRootMapper supplies the
 * config, cash and SosFC roots. Header values are set first, then three checks run on the SosFC
 * root. Only if none throws are the hour segment, preset table, hourly sales and totals built. A
 * caught exception ends the fill and leaves its message in one of two string properties.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Extension.Reports.USSosReports.ViewModel.Sos
{
    /// <summary>
    /// Every property has a private setter, so FillFrom is the only place these values are
    /// assigned.
    /// </summary>
    public class SosFCViewModel : IViewModel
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
                // ReportConfig, DateTimeFormats and PrintDate are set before any check, so they
                // stay available to the view even when a later check throws.
                ReportConfig = new ReportConfig(mapper.ConfigRoot());
                DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
                PrintDate = new PrintDate(mapper.CashRoot());

                ISosRootMap sosRoot = mapper.SosFCRoot();
                // The checks run in this order. A throw from one skips the remaining checks and
                // every later assignment, which leaves those properties unset.
                Validation.ThrowsIfIsNotValid(new NoDateForPeriodValidation(sosRoot));
                Validation.ThrowsIfIsNotValid(new NoDataByDateValidation(sosRoot));
                Validation.ThrowsIfIsNotValid(new NoDataForRequestedValidation(sosRoot.StoreTotals()));

                // The sales and the hour segment both receive this one increment, read from the
                // config root's custom data, so they use the same step.
                HourIncrement hourIncrement = new HourIncrement(mapper.ConfigRoot().CustomData());
                HourSegment hourSegment = new HourSegment(sosRoot.DayPartitioning(), hourIncrement);

                PresetTable = new PresetTable(sosRoot.PresetsTable(), context.NodeConfig);

                  // Hourly sales here come from sosRoot's store totals, combined with the
                  // preset table.
                  Sales = new SalesByHour(sosRoot.StoreTotals(), PresetTable, hourSegment, hourIncrement);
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
