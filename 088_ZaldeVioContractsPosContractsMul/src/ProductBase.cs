using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Nested as choices and customizations. Only one level of nesting is written by
    /// CustomerFavorites.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductBase
    {
        public ProductBase()
        {
            // Empty lists rather than null. The XML writer still checks for null, because
            // deserialization skips constructors.
            Choices = new List<ProductBase>();
            Customizations = new List<ProductBase>();
        }
        /// <summary>
        /// The productCode
        /// </summary>
        [DataMember]
        public int Code { get; set; }

        /// <summary>
        /// The quantity of product
        /// </summary>
        [DataMember]
        public int Quantity { get; set; }

        /// <summary>
        /// The list of choices
        /// </summary>
        [DataMember]
        public IList<ProductBase> Choices { get; set; }

        /// <summary>
        /// The list of customizations
        /// </summary>
        [DataMember]
        public IList<ProductBase> Customizations { get; set; }
    }
}
