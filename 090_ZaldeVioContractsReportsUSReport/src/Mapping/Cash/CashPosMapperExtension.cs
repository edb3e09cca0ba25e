/*
 * Extension method that wraps an ICashPosSource in a new CashPosMapper on every call.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class CashPosMapperExtension
	{
		#region Public methods

		public static ICashPosMap Pos( this ICashPosSource mapper ) => new CashPosMapper( mapper );

		#endregion
	}
}
