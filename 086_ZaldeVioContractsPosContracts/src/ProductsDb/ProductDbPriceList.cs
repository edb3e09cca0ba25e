/*
 * Obsolete data contract that maps string keys to decimal prices in one dictionary.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    [Obsolete("Deprecated due support to a completer version of Product price")]
    public class ProductDbPriceList
    {
        /// <summary>
        /// Pricing starts empty so entries can be added without a null check, though its setter
        /// still accepts null.
        /// </summary>
        public ProductDbPriceList()
        {
            Pricing = new Dictionary<string, decimal>();
        }

        [DataMember]
        public Dictionary<string, decimal> Pricing { get; set; }
    }
}
