using System;

using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
	/// <summary>
	/// A message notifying that a sale has been modified.
	/// </summary>
	[Serializable]
    public class SaleModifiedMessage : MessageBase
	{
		/// <summary>
		/// Sale object.
        /// If the nested objects Customer.Name or Customer.Document are null, 
        /// ZaldeVio framework will not update the respective fields in the sales table.
        /// In this case it will remain the values set previously.
        /// If the nested property Customer is whole null, then all related fields in the db will be null too.
		/// </summary>
        public Sale Sale { get; set; }

		/// <summary>
		/// A message description.
		/// </summary>
		public static readonly string DefaultTopic = "SaleModified";

		/// <summary>
		/// Initializes a new instance of the <see cref="SaleModifiedMessage"/> class.
		/// </summary>
		public SaleModifiedMessage() : base(DefaultTopic)
		{
		}

        /// <summary>
        /// Gets called when name has to be differnet
        /// </summary>
        public SaleModifiedMessage(string topic) : base(topic)
        {
            
        }
	}
}
