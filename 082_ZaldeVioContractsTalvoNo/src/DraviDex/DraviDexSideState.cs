/*
 * Plain state of one monitor side, including its pending order count.
 */
namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
  public class DraviDexSideState
  {
	public string Side { get; set; }

	public MonitorState State { get; set; }

	public int PendingOrders { get; set; }
  }
}
