/*
 * Refresh entry that pairs the inherited platen key with a platen state.
 */
namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
	public class PlatenStatusRefreshState : PlatenStatusStateBase
	{
		public PlatenState PlatenState { get; set; }
	}
}
