/*
 * WCF service contract for multichannel lookups. It covers customer details and favorites by user
 * name, customer and offer data by tag or code, offer redemption, checkout-coupon operations keyed
 * by coupon code, a generic action call and the store id. Operations marked WebGet can also be
 * reached by HTTP GET.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    [ServiceContract]
    public interface IMultichannel : IService
    {        
        [OperationContract]
        [WebGet]
        CustomerInfo GetCustomerData(String userName);

        [OperationContract]
        [WebGet]
        CustomerFavorites GetFavorites(String userName);

        /// <summary>
        /// This operation is marked Obsolete, so calling it through this interface raises a
        /// compile-time warning.
        /// </summary>
        [WebGet]
        [Obsolete("Deprecated due support to valleRo Offers Silver Solution")]
        [OperationContract]
        CustomerData GetCustomerOffersData(String tagId);

        [OperationContract]
        [WebGet]
        CustomerData RetrieveCustomerByMobileCode(String code);

        [OperationContract]
        [WebGet]
        CustomerData RetrieveCustomerByValleroRandomCode(String code);

        [WebGet]
        [OperationContract]
        CustomerDataWithOffers GetCustomerWithOffersData(String tagId);

        [OperationContract]
        void RedeemOffers (RedeemOffersParameters parameters);

        [OperationContract]
        CheckoutCouponData GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request);

        [OperationContract]
        [WebGet]
        CheckoutCouponData GetCheckoutCoupon(String couponCode);

        [OperationContract]
        CheckoutCouponData RedeemCheckoutCoupon(String couponCode);

        [OperationContract]
        void CancelCheckoutCoupon(String couponCode);

        /// <summary>
        /// The optional arguments default to null for callers that omit them, so implementations
        /// must accept a null parameters dictionary and a null payload.
        /// </summary>
        [OperationContract]
        GenericResponse GenericValleroRequest(String action, Dictionary<String,String> parameters = null, String payload = null);

        [OperationContract]
        Int32 GetStoreId();
    }
}
