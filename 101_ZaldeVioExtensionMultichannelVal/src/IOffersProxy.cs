using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data;

namespace ZaldeVio.Extension.Multichannel.Vallero
{
    /// <summary>
    /// VALLERO offer proxy
    /// </summary>
    public interface IOffersProxy
    {
        /// <summary>
        ///  Gets the customer of offers data from server.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        GetCustomerResponse GetCustomerOffersDataFromServer(string tagId);

        /// <summary>
        ///  Gets the customer of offers data from server.
        /// </summary>
        /// <param name="code">The scanned code.</param>
        /// <returns></returns>
        GetCustomerResponse RetrieveCustomerByMobileCode(string code);

        /// <summary>
        ///  Gets the customer of offers data from server.
        /// </summary>
        /// <param name="storeId">The scanned store id.</param>
        /// <param name="code">The scanned random code.</param>
        /// <returns></returns>
        GetCustomerResponse RetrieveCustomerByValleroRandomCode(int storeId, string code);

        /// <summary>
        ///  Gets the customer of offers data from server.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        GetCustomerWithOffersResponse GetCustomerWithOffersDataFromServer(string tagId);

        /// <summary>
        /// Redeems the offers.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        void RedeemOffers(RedeemOffersParameters parameters);
    }
}
