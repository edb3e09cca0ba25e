/*
 * Common base for tax types and tax chains. It holds a serialized numeric Id and a status code.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Contracts.PosContracts.TaxTable
{
    [DataContract, System.Serializable]
    public abstract class TaxItem
    {
        [DataMember] public int Id = 0;
        [DataMember] public ProductDbStatusCode StatusCode;
    }
}
