/*
 * Carries the fields that ExtractCheckoutCoupon decodes from a numeric coupon code, with StoreId
 * already reduced modulo 10000.
 */
using System;

namespace PromotionEngine.Core.CheckoutCoupon
{
    public class CheckoutCouponInfo
    {
       public int Version { get; set; }

       public int StoreId { get; set; }

       public DateTime CreationDate { get; set; }

       public int SeqId { get; set; }

       public bool AnyStore { get; set; }

       public int Signature { get; set; }
    }
}
