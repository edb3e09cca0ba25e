/*
 * Builds the drive-thru hourly view from the DT SOS root alone, without merging WT. After config,
 * formats and print date, it records the request date, runs the period, date and no-data checks,
 * then builds the hour segment, preset table, hourly sales and totals. ApplicationExceptions are
 * caught, and the no-data case is reported through its own property.
 */
#region usings

using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly;

#endregion

namespace ZaldeVio.Extension.Reports.USSosReports.ViewModel.Sos
{
	public class SosDriveThruHourlyViewModel : IViewModel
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
		public RequestDate RequestDate
		{
			get;
			private set;
		}
		public void FillFrom( ComposeContext context )
		{
			try
			{
				XmlRootMapper xmlRootMapper = new XmlRootMapper( context );
				ReportConfig = new ReportConfig( xmlRootMapper.ConfigRoot() );
				DateTimeFormats =
					new DateTimeFormats( context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value );
				PrintDate = new PrintDate( xmlRootMapper.CashRoot() );
				ISosRootMap sosDTRootSource = xmlRootMapper.SosDTRoot();
				// RequestDate is set before the validations, so it stays available even when one
				// of them throws.
				RequestDate = new RequestDate( sosDTRootSource );
				new NoDateForPeriodValidation( sosDTRootSource ).ThrowsIfIsNotValid();
				new NoDataByDateValidation( sosDTRootSource ).ThrowsIfIsNotValid();
				new NoDataForRequestedValidation( sosDTRootSource.StoreTotals() ).ThrowsIfIsNotValid();
				HourIncrement hourIncrement = new HourIncrement( xmlRootMapper.ConfigRoot().CustomData() );
				// Day partitioning and store totals here come from the DT source that the
				// validations checked.
				HourSegment hourSegment = new HourSegment( sosDTRootSource.DayPartitioning(),
				                                           hourIncrement );
				// PresetTable must be assigned before Sales, which reads this property rather than
				// a local.
				PresetTable = new PresetTable( sosDTRootSource.PresetsTable(), context.NodeConfig );
				Sales = new SalesByHour( sosDTRootSource.StoreTotals(), PresetTable, hourSegment,
				                         hourIncrement );
				// TotalSales is derived from the finished Sales, so it must stay after that
				// assignment.
				TotalSales = new TotalSaleByHour( Sales );
			}
			catch( NoDataForRequestedException ex )
			{
				// In the no-data case Sales, TotalSales and PresetTable stay unset while
				// RequestDate and the header properties remain filled.
				NoDataForRequestedErrorMessage = ex.Message;
			}
			catch( ApplicationException ex2 )
			{
				ErrorMessage = ex2.Message;
			}
		}
	}
}
