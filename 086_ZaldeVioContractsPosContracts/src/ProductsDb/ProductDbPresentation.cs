/*
 * Serializable data contract holding string references to the media used for each way a product is
 * presented.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ProductDbPresentation
    {
        /// <summary>
        /// All six media properties are independent strings with no defaults, so any one left unset
        /// is serialized as null.
        /// </summary>
        [DataMember]
        public string LargeMedia { get; set; }
        [DataMember]
        public string SmallMedia { get; set; }
        [DataMember]
        public string GrillMedia { get; set; }
        [DataMember]
        public string DimensionMedia { get; set; }
        [DataMember]
        public string ValueMealMedia { get; set; }
        [DataMember]
        public string SummaryMedia { get; set; }
    }
}
