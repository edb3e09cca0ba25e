using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
	/// <summary>
	/// Serialized both as a data contract and through ToXml.
	/// </summary>
	[Serializable]
	[DataContract]
	public class CustomerInfo : ValleroResult
	{
		/// <summary>
		/// Gets or sets the customer identifier.
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the customer firstname.
		/// </summary>
		[DataMember]
		public string FirstName { get; set; }

		/// <summary>
		/// Nullable so an unknown gender can be told apart from a value. In the XML, null is
		/// written as 0.
		/// </summary>
		[DataMember]
		public int? Gender { get; set; }

		/// <summary>
		/// Gets or sets the customer lastname.
		/// </summary>
		[DataMember]
		public string LastName { get; set; }

		/// <summary>
		/// Gets or sets the customer middlename.
		/// </summary>
		[DataMember]
		public string MiddleName { get; set; }

		/// <summary>
		/// Gets or sets the customer nickname.
		/// </summary>
		[DataMember]
		public string NickName { get; set; }

		[DataMember]
		public byte? MonthOfBirth { get; set; }

		[DataMember]
		public int? YearOfBirth { get; set; }

		/// <summary>
		/// Gets or sets the preferred language.
		/// </summary>
		[DataMember]
		public string PreferredLanguage { get; set; }

		/// <summary>
		/// Gets or sets the customer title.
		/// </summary>
		[DataMember]
		public string Title { get; set; }

		/// <summary>
		/// Every attribute is always written. Null strings become "" and null numbers become 0, so
		/// the XML cannot tell missing from zero or empty.
		/// </summary>
		public override XElement ToXml()
		{
			return new XElement(
				"CustomerInfo",
				new XAttribute("customerID", Id),
				new XAttribute("firstName", FirstName ?? ""),
				new XAttribute("gender", Gender ?? 0),
				new XAttribute("lastName", LastName ?? ""),
				new XAttribute("middleName", MiddleName ?? ""),
				new XAttribute("nickName", NickName ?? ""),
				new XAttribute("monthOfBirth", MonthOfBirth ?? 0),
				new XAttribute("yearOfBirth", YearOfBirth ?? 0),
				new XAttribute("preferredLanguage", PreferredLanguage ?? ""),
				new XAttribute("title", Title ?? ""));
		}
	}
}
