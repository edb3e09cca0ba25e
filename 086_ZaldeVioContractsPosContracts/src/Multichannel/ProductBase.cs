using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Represents a product for repositories.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductBase
    {
        /// <summary>
        /// Lists start empty so serializers and ToXml see empty collections rather than null.
        /// </summary>
        public ProductBase()
        {
            Choices = new List<ProductBase>();
            Customizations = new List<ProductBase>();
        }

        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        [DataMember]
        public Int32 Code { get; set; }
        /// <summary>
        /// Gets or sets the product quantity.
        /// </summary>
        [DataMember]
        public Int32 Quantity { get; set; }
        /// <summary>
        /// Gets or sets the product choices.
        /// </summary>
        [DataMember]
        public IList<ProductBase> Choices { get; set; }
        /// <summary>
        /// Gets or sets the product customizations.
        /// </summary>
        [DataMember]
        public IList<ProductBase> Customizations { get; set; }
    }
}
