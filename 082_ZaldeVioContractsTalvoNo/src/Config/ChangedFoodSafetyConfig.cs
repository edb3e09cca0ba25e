/*
 * Data-contract types for changed food-safety settings: a config maps integer keys to protein
 * entries, and each protein holds an optional adjustment and a list of alert key/time/adjustment
 * entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Config
{
  [DataContract, System.Serializable]
  public class ChangedFoodSafetyAlert
  {
	[DataMember]
	public string Key { get; set; }
	[DataMember]
	public int Time { get; set; }
	[DataMember]
	public int Adjustment { get; set; }
  }

  public class ChangedFoodSafetyConfig
  {
	[DataMember]
	public Dictionary<int, ChangedFoodSafetyProtein> Proteins { get; set; }

	/// <summary>
	/// Starts with an empty dictionary so callers can add proteins without a null check.
	/// </summary>
	public ChangedFoodSafetyConfig()
	{
	  Proteins = new Dictionary<int, ChangedFoodSafetyProtein>();
	}
  }

  [DataContract, System.Serializable]
  public class ChangedFoodSafetyProtein
  {
	[DataMember]
	public int ProductCode { get; set; }
	[DataMember]
	public int? Adjustment { get; set; }
	[DataMember]
	public List<ChangedFoodSafetyAlert> Alerts { get; set; }

	public ChangedFoodSafetyProtein()
	{
	  Alerts = new List<ChangedFoodSafetyAlert>();
	}
  }
}
