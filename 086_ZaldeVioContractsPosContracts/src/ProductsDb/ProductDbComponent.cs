/*
 * Describes one component of a product: code, default, minimum and maximum quantities, pricing
 * flags, reference and default products, a charge threshold and an optional display flag. All
 * members are plain auto-properties, and no ordering between the quantities is enforced here.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ProductDbComponent
    {
        [DataMember]
        public int Code { get; set; }

        [DataMember]
        public int DefaultQuantity { get; set; }

        [DataMember]
        public int MinQuantity { get; set; }

        [DataMember]
        public int MaxQuantity { get; set; }

        [DataMember]
        public bool CostInclusive { get; set; }

        [DataMember]
        public bool FlexibleChoice { get; set; }

        [DataMember]
        public bool AccumPriceForCcm { get; set; }

        [DataMember]
        public long ReferenceProduct { get; set; }

        [DataMember]
        public int ChargeThreshold { get; set; }
        
        /// <summary>
        /// Nullable, so an unset value stays distinct from false.
        /// </summary>
        [DataMember]
        public bool? DisplayOnCso { get; set; }

        [DataMember]
        public long DefaultProduct { get; set; }
    }
}
