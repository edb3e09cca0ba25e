using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.CheckoutCoupon
{
    [ServiceContract]
    public interface ICheckoutCouponServer : IService
    {
        /// <summary>
        /// The template is the default one, written out because Mono's formatter reads only the
        /// method's own attribute and would otherwise put the request in the query string.
        /// </summary>
        [OperationContract, WebInvoke(UriTemplate = "GenerateCheckoutCoupon")]
        CheckoutCouponData GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request);

        /// <summary>
        /// Exposed for HTTP GET as well, with both arguments taken from the query string.
        /// </summary>
        [OperationContract, WebGet]
        CheckoutCouponData ValidateCheckoutCoupon(string couponCode, int storeId);

        [OperationContract, WebGet]
        CheckoutCouponData GetCheckoutCoupon(string couponCode);

        /// <summary>
        /// Not marked for GET, so a redeem, which changes state, cannot be sent as a plain GET
        /// request.
        /// </summary>
        [OperationContract]
        CheckoutCouponData RedeemCheckoutCoupon(string couponCode, int storeId);

        [OperationContract]
        void CancelCheckoutCoupon(string couponCode);
    }
}
