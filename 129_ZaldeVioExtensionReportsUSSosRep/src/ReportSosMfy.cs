/*
 * Exposes the MFY SOS report to MEF as an IReportsExtension; all of its behavior comes from
 * USReportsBaseReport over SosMfyViewModel.
 */
#region usings

using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Extension.Reports.USSosReports.ViewModel.Sos;

#endregion

namespace ZaldeVio.Extension.Reports.USSosReports
{
	[Export( typeof( IReportsExtension ) )]
	public class ReportSosMfy : USReportsBaseReport<SosMfyViewModel>
	{
	}
}
