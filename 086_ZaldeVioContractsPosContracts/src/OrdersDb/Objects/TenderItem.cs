/*
 * One payment line of a sale, held in Sale.TenderItems, with its tender id, description, amount,
 * fiscal index, cashless transaction and kind.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
  [Serializable]
  [DataContract]
  public class TenderItem
  {
    [DataMember]
    public int TenderId { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public decimal Amount { get; set; }

    [DataMember]
    public int TenderFiscalIndex { get; set; }

    [DataMember]
    public string CashlessTransaction { get; set; }

    [DataMember]
    public TenderKind TenderKind { get; set; }
  }
}
