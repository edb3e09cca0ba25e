using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.Offers;

namespace ZaldeVio.Extension.Multichannel.Vallero
{
    /// <summary>
    /// The proxy interface to call the server.
    /// </summary>
    public interface IWcfProxyServer
    {
        /// <summary>
        /// Gets the customer data.
        /// </summary>
        /// <param name="marketId">The market id.</param>
        /// <param name="application">The application.</param>
        /// <param name="languageName">Name of the language.</param>
        /// <param name="userName">Name of the user.</param>
        /// <returns>Customer info</returns>
        CustomerInfo GetCustomerData(string marketId, string application, string languageName, string userName);

        /// <summary>
        /// Gets the favorites.
        /// </summary>
        /// <param name="marketId">The market id.</param>
        /// <param name="application">The application.</param>
        /// <param name="userName">Name of the user.</param>
        /// <returns>Customer favs</returns>
        CustomerFavorites GetFavorites(string marketId, string application, string userName);

        /// <summary>
        /// Gets the customer of offers data.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns>Customer of offers data</returns>
        CustomerData GetCustomerOffersData(string tagId);

        /// <summary>
        /// Gets the customer data by its mobile code.
        /// </summary>
        /// <param name="code">Scanned code from mobile</param>
        /// <returns>Customer data</returns>
        CustomerData RetrieveCustomerByMobileCode(string code);

        /// <summary>
        /// Gets the customer data from VALLERO by send store Id and random code.
        /// </summary>
        /// <param name="storeId">The store id of the scanned code.</param>
        /// <param name="code">Random code from store.</param>
        /// <returns>Customer data</returns>
        CustomerData RetrieveCustomerByValleroRandomCode(int storeId, string code);

        /// <summary>
        /// Gets the customer of offers data.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns>Customer of offers data with offers</returns>
        CustomerDataWithOffers GetCustomerWithOffersData(string tagId);

        /// <summary>
        /// Redeems the offers.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        void RedeemOffers(RedeemOffersParameters parameters);
    }
}
