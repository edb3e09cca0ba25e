/*
 * Builds the drive-thru diagnostic view from the DT and WT SOS roots merged into one composite.
 * After config, formats and print date, the preset table, hour segment and per-hour sales come
 * from that composite. Unlike the other SOS views, the validations run after the sales model is
 * built. ApplicationExceptions are caught, and their messages are split between the two error
 * properties.
 */
#region usings

using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos;
using DriveThruDiagnostic = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruDiagnostic;

#endregion

namespace ZaldeVio.Extension.Reports.USSosReports.ViewModel.Sos
{
	public class SosDTDiagnosticViewModel : IViewModel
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
		public PresetTable PresetTable
		{
			get;
			private set;
		}
		public DriveThruDiagnostic.SalesByHour Sales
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
				HourIncrement hourIncrement = new HourIncrement( xmlRootMapper.ConfigRoot().CustomData() );
				CompositeSosRootMapper sosRootSource = new CompositeSosRootMapper( new ISosRootMap[]
				{
					xmlRootMapper.SosDTRoot(), 
					xmlRootMapper.SosWTRoot()
				} );
				PresetTable = new PresetTable( sosRootSource.PresetsTable(), context.NodeConfig );
				HourSegment hourSegment = new HourSegment( sosRootSource.DayPartitioning(), hourIncrement );
				// No total is computed for this view; Sales is its only data model.
				Sales = new DriveThruDiagnostic.SalesByHour( sosRootSource.StoreTotals(), hourSegment, hourIncrement );
				// Because these checks follow the assignments above, PresetTable and Sales keep
				// their values when a check throws. A failure while building them surfaces before
				// any check runs.
				new NoDateForPeriodValidation( sosRootSource ).ThrowsIfIsNotValid();
				new NoDataByDateValidation( sosRootSource ).ThrowsIfIsNotValid();
				new NoDataForRequestedValidation( sosRootSource.StoreTotals() ).ThrowsIfIsNotValid();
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
