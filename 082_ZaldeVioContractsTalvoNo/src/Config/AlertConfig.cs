/*
 * Plain mutable alert settings with no behaviour; every value, including the ingredient code list,
 * stays null or zero until set.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.TalvoNo.Config
{
  public class AlertConfig
  {
	public string Key { get; set; }
	public int Time { get; set; }
	public int Adjustment { get; set; }

	public IEnumerable<int> IngredientCodes { get; set; }

	public bool RequireAck { get; set; }

	public string AudioFile { get; set; }
  }
}
