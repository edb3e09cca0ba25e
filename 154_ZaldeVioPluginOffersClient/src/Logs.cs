/*
 * Assigns a numeric id to each offers-client log event and supplies the table that pairs every id
 * with its message template and severity. The numbered placeholders in each template must be
 * filled in the order the template lists them.
 */
namespace ZaldeVio.Plugin.OffersClient
{
    using System.Collections.Generic;
    using ZaldeVio.Framework.Logging;

    internal static class Logs
    {
        /// <summary>
        /// Ids run from 1 to 9 without gaps, and each id appears in exactly one GetTable entry.
        /// </summary>
        public const int RetrieveCustomerError = 1;
        public const int RunOfferError = 2;
        public const int RedeemOfferError = 3;
        public const int ConnectionError = 4;
        public const int RetryRedeemError = 5;
        public const int RetrieveCustomerByMobileCodeError = 6;
        public const int RetrieveCustomerByValleroRandomCodeError = 7;
        public const int RegisterOfferError = 8;
        public const int CustomerOfferNotFound = 9;
        
        public static IEnumerable<LogDescriptor> GetTable()
        {
            // Entries are not in id order, since each descriptor carries its own id.
            // ConnectionError and CustomerOfferNotFound are logged as Failure and the rest as
            // Error. RegisterOfferError takes four arguments, while the retry and code-lookup
            // entries take two.
            return new[]
                {
                    new LogDescriptor(RetrieveCustomerError, "Retrieve Customer Error for CustomerId: {0} and OfferId: {1} - error message: {2}", LogType.Error),
                    new LogDescriptor(RetrieveCustomerByMobileCodeError, "Retrieve Customer By Mobile Code Error for Code: {0} - error message: {1}", LogType.Error),
                    new LogDescriptor(RetrieveCustomerByValleroRandomCodeError, "Retrieve Customer By valleRo Random Code Error for Code: {0} - error message: {1}", LogType.Error),
                    new LogDescriptor(RunOfferError, "RunOffer Error for CustomerId: {0} and OfferId: {1} - Error Message: {2}", LogType.Error),
                    new LogDescriptor(RedeemOfferError, "RedeemOffer Error for CustomerId: {0} and OfferId: {1} - Error Message: {2}", LogType.Error),
                    new LogDescriptor(ConnectionError, "Connection Error: Attempt number {0} - Error Message: {1}", LogType.Failure),
                    new LogDescriptor(RetryRedeemError, "Retry redeem Error: Attempts to retry redeem offer failed. Customer ID: {0} - Error Message: {1}", LogType.Error),
                    new LogDescriptor(RegisterOfferError, "Register offer error. Customer Id: {0}, Offer Id: {1}, PromotionXml: {2} - Error Message: {3}", LogType.Error),
                    new LogDescriptor(CustomerOfferNotFound, "Could not find customer offer. Customer Id: {0}, Offer Id: {1}", LogType.Failure)
                };
        }
    }
}
