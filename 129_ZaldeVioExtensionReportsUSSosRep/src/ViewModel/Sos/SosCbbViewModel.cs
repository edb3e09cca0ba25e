/*
 * Fills the CBB hourly sales view from the composed XML roots. Config, formats and print date are
 * read first. The CBB SOS root is then validated and turned into an hour segment, a preset table,
 * per-hour sales and their totals. FillFrom must run before any property is read. An
 * ApplicationException is not rethrown; its message goes into one of the two error properties
 * instead.
 */
#region usings

using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Cbb;

#endregion

namespace ZaldeVio.Extension.Reports.USSosReports.ViewModel.Sos
{
	public class SosCbbViewModel : IViewModel
	{
		public DateTimeFormats DateTimeFormats
		{
			get;
			private set;
		}
		public PrintDate PrintDate
		{
			get;
			private set;
		}
		public ReportConfig ReportConfig
		{
			get;
			private set;
		}
		public SalesByHour Sales
		{
			get;
			private set;
		}
		public TotalSaleByHour TotalSales
		{
			get;
			private set;
		}
		public PresetTable PresetTable
		{
			get;
			private set;
		}
		public string ErrorMessage
		{
			get;
			private set;
		}
		public string NoDataForRequestedErrorMessage
		{
			get;
			private set;
		}
		/// <summary>
		/// On a fresh instance, properties assigned before a throwing step keep their values and
		/// later ones stay null. If a validation fails, Sales, TotalSales and PresetTable are null
		/// while the header properties are filled.
		/// </summary>
		public void FillFrom( ComposeContext context )
		{
			try
			{
				XmlRootMapper xmlRootMapper = new XmlRootMapper( context );
				ReportConfig = new ReportConfig( xmlRootMapper.ConfigRoot() );
				DateTimeFormats =
					new DateTimeFormats( context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value );
				PrintDate = new PrintDate( xmlRootMapper.CashRoot() );
				ISosRootMap sosCbbRootSource = xmlRootMapper.SosCBBRoot();
				HourIncrement hourIncrement = new HourIncrement( xmlRootMapper.ConfigRoot().CustomData() );
				// The three checks run in this order before any sales model is built, so the first
				// one that fails decides which message is reported.
				new NoDateForPeriodValidation( sosCbbRootSource ).ThrowsIfIsNotValid();
				new NoDataByDateValidation( sosCbbRootSource ).ThrowsIfIsNotValid();
				new NoDataForRequestedValidation( sosCbbRootSource.StoreTotals() ).ThrowsIfIsNotValid();
				HourSegment hourSegment = new HourSegment( sosCbbRootSource.DayPartitioning(), hourIncrement );
				PresetTable = new PresetTable( sosCbbRootSource.PresetsTable(), context.NodeConfig );
				Sales = new SalesByHour( sosCbbRootSource.StoreTotals(), hourSegment, hourIncrement );
				TotalSales = new TotalSaleByHour( Sales );
			}
			catch( NoDataForRequestedException ex )
			{
				NoDataForRequestedErrorMessage = ex.Message;
			}
			catch( ApplicationException ex2 )
			{
				ErrorMessage = ex2.Message;
			}
		}
	}
}
