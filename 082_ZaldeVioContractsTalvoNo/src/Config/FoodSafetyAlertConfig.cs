/*
 * Serializable alert timing with a current time derived from its parts.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Config
{
  [DataContract, System.Serializable]
  public class FoodSafetyAlertConfig
  {
	[DataMember]
	public string Key { get; set; }
	[DataMember]
	public int Time { get; set; }
	[DataMember]
	public int Adjustment { get; set; }

	[DataMember]
	public int CurrentTime
	{
	  // Time 300 and Adjustment -30 give 270; the empty private setter lets the serializer read
	  // the property, and any incoming value is discarded.
	  get { return Time + Adjustment; }
	  private set { }
	}
  }
}
