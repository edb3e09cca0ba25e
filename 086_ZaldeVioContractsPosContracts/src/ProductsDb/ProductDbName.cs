/*
 * Serializable data contract grouping the several string names a product can be shown under; each
 * property is a data member.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ProductDbName
    {
        /// <summary>
        /// No constructor sets defaults, so a new instance has all seven names null and readers
        /// must allow for any missing one.
        /// </summary>
        [DataMember]
        public string LongName { get; set; }
        [DataMember]
        public string ShortName { get; set; }
        [DataMember]
        public string DtName { get; set; }
        [DataMember]
        public string CsoName { get; set; }
        [DataMember]
        public string CsoGenericName { get; set; }
        [DataMember]
        public string CsoSizeName { get; set; }
        [DataMember]
        public string SummaryMonitorName { get; set; }
    }
}
