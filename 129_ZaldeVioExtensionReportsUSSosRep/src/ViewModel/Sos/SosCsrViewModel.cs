/*
 * Builds a combined report view from four SOS sources: front counter, drive-thru (the DT and WT
 * roots merged), MFY and CBB. A composite of all four is checked for period and date data, while
 * the configuration check covers only FC, MFY and drive-thru. Each source yields its own
 * section-specific hourly sales and totals, which are bundled into the CSR Sales and TotalSales
 * pair. Any ApplicationException is caught and its message stored in ErrorMessage.
 */
#region usings

using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos;
using CsrSalesByHour = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Csr.SalesByHour;
using CsrTotalSaleByHour = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Csr.TotalSaleByHour;

#endregion

namespace ZaldeVio.Extension.Reports.USSosReports.ViewModel.Sos
{
	public class SosCsrViewModel : IViewModel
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
		public CsrSalesByHour Sales
		{
			get;
			private set;
		}
		public CsrTotalSaleByHour TotalSales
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
		public void FillFrom( ComposeContext context )
		{
			try
			{
				XmlRootMapper xmlRootMapper = new XmlRootMapper( context );
				ReportConfig = new ReportConfig( xmlRootMapper.ConfigRoot() );
				DateTimeFormats =
					new DateTimeFormats( context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value );
				PrintDate = new PrintDate( xmlRootMapper.CashRoot() );
				ISosRootMap sosFCRootSource = xmlRootMapper.SosFCRoot();
				ISosRootMap sosDTRootSource = xmlRootMapper.SosDTRoot();
				ISosRootMap sosWTRootSource = xmlRootMapper.SosWTRoot();
				// DT and WT are merged first so drive-thru counts as one source in the overall
				// composite, in its own preset table and sales, and in the configuration check.
				CompositeSosRootMapper sosDriveThruRootSource = new CompositeSosRootMapper( new ISosRootMap[]
				{
					sosDTRootSource, sosWTRootSource
				} );
				ISosRootMap sosMFYRootSource = xmlRootMapper.SosMFYRoot();
				ISosRootMap sosCbbRootSource = xmlRootMapper.SosCBBRoot();
				// Nesting the drive-thru composite here feeds every source to the period and date
				// validations through a single map.
				CompositeSosRootMapper sosRootSource = new CompositeSosRootMapper( new ISosRootMap[]
				{
					sosFCRootSource, 
					sosDriveThruRootSource, 
					sosMFYRootSource, 
					sosCbbRootSource
				} );
				new NoDateForPeriodValidation( sosRootSource ).ThrowsIfIsNotValid();
				new NoDataByDateValidation( sosRootSource ).ThrowsIfIsNotValid();
				// Only FC, MFY and the drive-thru composite are passed to this check; CBB is
				// covered only by the composite checks above.
				new InvalidSosConfigurationValidation( new ISosRootMap[]
				{
					sosFCRootSource, 
					sosMFYRootSource, 
					sosDriveThruRootSource
				} ).ThrowsIfIsNotValid();
				HourIncrement hourIncrement = new HourIncrement( xmlRootMapper.ConfigRoot().CustomData() );
				// Only the front counter and drive-thru sales models take a preset table; MFY and
				// CBB are built from store totals, hour segment and increment alone.
				PresetTable presetTableFC = new PresetTable( sosFCRootSource.PresetsTable(), context.NodeConfig );
				PresetTable presetTableDT = new PresetTable( sosDriveThruRootSource.PresetsTable(), context.NodeConfig );
				// Here each HourSegment gets only its source's day partitioning, unlike the
				// single-source views, which also pass the hour increment.
				Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter.SalesByHour salesByHourFC =
					new Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter.SalesByHour(
						sosFCRootSource.StoreTotals(), presetTableFC,
						new HourSegment( sosFCRootSource.DayPartitioning() ), hourIncrement );
				Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly.SalesByHour salesByHourDT =
					new Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly.SalesByHour(
						sosDriveThruRootSource.StoreTotals(), presetTableDT,
						new HourSegment( sosDriveThruRootSource.DayPartitioning() ), hourIncrement );
				Contracts.Reports.USReports.Operations.Model.Sos.Mfy.SalesByHour salesByHourMFY =
					new Contracts.Reports.USReports.Operations.Model.Sos.Mfy.SalesByHour(
						sosMFYRootSource.StoreTotals(), new HourSegment( sosMFYRootSource.DayPartitioning() ), hourIncrement );
				Contracts.Reports.USReports.Operations.Model.Sos.Cbb.SalesByHour salesByHourCbb =
					new Contracts.Reports.USReports.Operations.Model.Sos.Cbb.SalesByHour(
						sosCbbRootSource.StoreTotals(), new HourSegment( sosCbbRootSource.DayPartitioning() ), hourIncrement );
				// Each total is computed from its own section's sales, so these must follow the
				// four SalesByHour constructions.
				Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter.TotalSaleByHour totalSalesFC =
					new Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter.TotalSaleByHour( salesByHourFC );
				Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly.TotalSaleByHour totalSalesDT =
					new Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly.TotalSaleByHour( salesByHourDT );
				Contracts.Reports.USReports.Operations.Model.Sos.Mfy.TotalSaleByHour totalSalesMFY =
					new Contracts.Reports.USReports.Operations.Model.Sos.Mfy.TotalSaleByHour( salesByHourMFY );
				Contracts.Reports.USReports.Operations.Model.Sos.Cbb.TotalSaleByHour totalSalesCbb =
					new Contracts.Reports.USReports.Operations.Model.Sos.Cbb.TotalSaleByHour( salesByHourCbb );
				// Sales and TotalSales receive the sections in the same FC, DT, MFY, CBB order.
				Sales = new CsrSalesByHour( salesByHourFC, salesByHourDT, salesByHourMFY, salesByHourCbb );
				TotalSales = new CsrTotalSaleByHour( totalSalesFC, totalSalesDT, totalSalesMFY, totalSalesCbb );
			}
			catch( ApplicationException ex )
			{
				// Properties assigned before the failing step keep their values. Sales and
				// TotalSales are set last, so a failure in any earlier step leaves both null.
				ErrorMessage = ex.Message;
			}
		}
	}
}
