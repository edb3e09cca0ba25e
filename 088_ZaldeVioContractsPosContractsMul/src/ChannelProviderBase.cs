using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using ZaldeVio.Contracts.PosContracts.Offers;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Base class for channel providers.
    /// </summary>
    public abstract class ChannelProviderBase : IChannelProvider
    {
        /// <summary>
        /// Called when the channel provider is created, before being used by the router.
        /// </summary>
        /// <param name="parameters">Parameters from routing path plus router and current store info.</param>
        public abstract void Initialize(IDictionary<string, string> parameters);

        /// <summary>
        /// Disposes unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Retrieves a customer data.
        /// </summary>
        /// <param name="userName">The customer identifier.</param>
        /// <returns>The response containing the customer or null if not found.</returns>
        public virtual ProviderResponse<CustomerInfo> GetCustomerData(string userName)
        {
            // HasProcessed = false tells the caller this provider did not handle the call, so it
            // can try another provider. A null Response alone would read as "customer not found".
            return new ProviderResponse<CustomerInfo> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Retrieves a customer favorites.
        /// </summary>
        /// <param name="userName">The customer identifier.</param>
        /// <returns>The response containing the customer favorites or null if not found.</returns>
        public virtual ProviderResponse<CustomerFavorites> GetFavorites(string userName)
        {
            // Default for providers that do not support favorites. HasProcessed stays false so the
            // result is not taken as an empty answer.
            return new ProviderResponse<CustomerFavorites> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Retrieves customer offers.
        /// </summary>
        /// <param name="tagId">The customer tag.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        public virtual ProviderResponse<CustomerData> GetCustomerOffersData(string tagId)
        {
            // Not handled by default. Override and return the CustomerData instance directly; the
            // implicit conversion sets HasProcessed to true.
            return new ProviderResponse<CustomerData> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Retrieves customer data from its mobile code.
        /// </summary>
        /// <param name="code">The customer mobile code.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        public virtual ProviderResponse<CustomerData> RetrieveCustomerByMobileCode(string code)
        {
            // Unsupported lookup by default. An override that found nothing should return a
            // processed response with a null Response, not this one.
            return new ProviderResponse<CustomerData> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Retrieves customer data from its random code.
        /// </summary>
        /// <param name="code">The customer random code.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        public virtual ProviderResponse<CustomerData> RetrieveCustomerByRandomCode(string code)
        {
            // Same rule as the mobile code lookup: false means "not my channel", not "no such
            // customer".
            return new ProviderResponse<CustomerData> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Retrieves customer data and offers.
        /// </summary>
        /// <param name="tagId">The VALLERO web provider card id.</param>
        /// <returns>The response containing the customer offers or null if not found.</returns>
        public virtual ProviderResponse<CustomerDataWithOffers> GetCustomerWithOffersData(string tagId)
        {
            // Not handled by default. A derived provider opts in by overriding this method.
            return new ProviderResponse<CustomerDataWithOffers> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Marks offers as redeemed.
        /// </summary>
        /// <param name="parameters">Redemption parameters.</param>
        public virtual ProviderResponse RedeemOffers(RedeemOffersParameters parameters)
        {
            // The non-generic response carries only the processed flag. Overrides can return true,
            // which converts implicitly to a processed response.
            return new ProviderResponse { HasProcessed = false };
        }

        /// <summary>
        /// Generates a some checkout coupon and returns it charge
        /// </summary>
        /// <param name="request">Generate checkout coupon request data</param>
        /// <returns>The checkout coupon info</returns>
        public virtual ProviderResponse<CheckoutCouponData> GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request)
        {
            // Coupon operations are not handled unless overridden.
            return new ProviderResponse<CheckoutCouponData> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Retrieves a checkout coupon and returns it charge
        /// </summary>
        /// <param name="couponCode">The checkoputCouponCode</param>
        /// <returns>The checkout coupon info</returns>
        public virtual ProviderResponse<CheckoutCouponData> GetCheckoutCoupon(string couponCode)
        {
            // Not handled by default; an override that does not find the coupon still reports
            // HasProcessed = true.
            return new ProviderResponse<CheckoutCouponData> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Redeems a checkout coupon and returns it change
        /// </summary>
        /// <param name="couponCode">The checkoputCouponCode</param>
        /// <returns>The checkout coupon info</returns>
        public virtual ProviderResponse<CheckoutCouponData> RedeemCheckoutCoupon(string couponCode)
        {
            // Not handled by default. Only a response with HasProcessed = true should be taken as
            // a completed redemption.
            return new ProviderResponse<CheckoutCouponData> { HasProcessed = false, Response = null };
        }

        /// <summary>
        /// Cancels a checkout coupon and returns it charge
        /// </summary>
        /// <param name="couponCode">The checkoputCouponCode</param>
        /// <returns>The checkout coupon info</returns>
        public virtual ProviderResponse CancelCheckoutCoupon(string couponCode)
        {
            // Returns a bare flag because there is no coupon data to report after a cancel.
            return new ProviderResponse { HasProcessed = false };
        }

        /// <summary>
        /// Passes an action with optional parameters and payload straight through. Both optional
        /// arguments may arrive as null.
        /// </summary>
        public virtual ProviderResponse<GenericResponse> GenericRequest(string action, Dictionary<string, string> parameters =
          null, string payload = null)
        {
            // Response is left at default(T), which is null for this reference type.
            return new ProviderResponse<GenericResponse> { HasProcessed = false };
        }
    }
}
