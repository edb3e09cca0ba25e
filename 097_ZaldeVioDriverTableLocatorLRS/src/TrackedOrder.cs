/*
 * Maps one element of the reply's items array. The JSON "name" is read as the tag ID, and the
 * dates arrive as text and are parsed on demand.
 */
namespace ZaldeVio.Driver.TableLocatorLRS
{
	using System;
	using System.Runtime.Serialization;

	[DataContract(Name = "items")]
	public class TrackedOrder
	{
        [DataMember(Name = "elapsedTime")]
        public int ElapsedTime;
        [DataMember(Name = "uuid")]
        public string Uuid;
        [DataMember(Name = "orderType")]
        public string OrderType;
        [DataMember(Name = "paged")]
        public string Paged;
        [DataMember(Name = "locationName")]
        public string Location;
        [DataMember(Name = "state")]
        public string State;
        [DataMember(Name = "name")]
        public string TagId;
        [DataMember(Name = "created")]
        public string CreatedDateValue;
        [DataMember(Name = "stateStarted")]
        public string LastStateStartedDateValue;

		/// <summary>
		/// Parsed on every read with the current culture, so a null or badly formatted value
		/// throws, which GetTable catches.
		/// </summary>
		public DateTime CreatedDate => DateTime.Parse(CreatedDateValue);

		public DateTime LastStateStartedDate => DateTime.Parse(LastStateStartedDateValue);
	}
}
