
/*
 * Gives PosMapper's behaviour unchanged under the ICashPosMap interface, so cash chains can use
 * it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class CashPosMapper : PosMapper, ICashPosMap
	{
		#region CTOR

		public CashPosMapper( IPosSource context )
			: base( context )
		{
		}

		#endregion
	}
}
