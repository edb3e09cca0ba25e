/*
 * Per-day counter document: GetNextSeqId loads it by a date key, increments SeqId and saves it.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.CheckoutCouponServer
{
  [DataContract]
  internal class CheckoutCouponSeqId
  {
    [DataMember]
    public DateTime Date { get; set; }

    [DataMember]
    public int SeqId { get; set; }
  }
}
