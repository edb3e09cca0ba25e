using System;
using System.Runtime.Serialization;


namespace ZaldeVio.Contracts.TalvoNo.BeforeRoute
{
    /// <summary>
    /// An item filter.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ItemFilter
    {
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        [DataMember]
        public int? Quantity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ItemFilter"/> is remove.
        /// </summary>
        /// <value>
        ///   <c>true</c> if remove; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Remove { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [exclude routing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [exclude routing]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ExcludeFromProductionRouting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [exclude from expo routing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [exclude from expo routing]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ExcludeFromExpoRouting { get; set; }
    }
}
