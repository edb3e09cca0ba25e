using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
	/// <summary>
	/// Products may be null after deserialization, since no constructor sets it.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Favorite
	{
		/// <summary>
		/// Gets or sets the favorite identifier.
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the favorite label.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the product code.
		/// </summary>
		[DataMember]
		public IList<ProductBase> Products { get; set; }
	}
}
