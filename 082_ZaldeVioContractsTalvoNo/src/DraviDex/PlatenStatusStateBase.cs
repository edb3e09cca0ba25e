/*
 * Common base for platen status entries, which identify the platen by key.
 */
namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
	public abstract class PlatenStatusStateBase
	{
		public int PlatenKey { get; set; }
	}
}
