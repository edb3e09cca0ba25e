/*
 * Carries a customer choice's priority and a flag that marks it as a Ccm product.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ProductDbCustomerChoice
    {
        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public bool IsCcmProduct { get; set; }
    }
}
