/*
 * Serializable data contract carrying a product's department, class-department and
 * subclass-department identifiers as strings, all null until set.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ProductDbDepartment
    {
        [DataMember]
        public string DepartmentId { get; set; }
        [DataMember]
        public string ClassDepartmentId { get; set; }
        [DataMember]
        public string SubClassDepartmentId { get; set; }
    }
}
