using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Represents a favorite list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Favorite
    {
        /// <summary>
        /// Gets or sets the Favorite list id.
        /// </summary>
        [DataMember]
        public Int32 Id { get; set; }
        /// <summary>
        /// Gets or sets the Favorite list name.
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Gets or sets the Favorite list items.
        /// </summary>
        [DataMember]
        public IList<ProductBase> Products { get; set; }
    }
}
