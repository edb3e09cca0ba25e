using System;
using ZaldeVio.Contracts.PosContracts.Exceptions;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using RemoteOrderInterface.Common.CustomClasses;
using RemoteOrderInterface.Customer.Contracts;
using System.ServiceModel;

namespace ZaldeVio.Extension.Multichannel.Vallero
{
    /// <summary>
    /// Customer Data
    /// </summary>
    public class CustomerInfoData
    {
        /// <summary>
        /// The factory may be shared with CustomerFavoritesData, so aborting it here also affects
        /// favourites lookups.
        /// </summary>
        private readonly ChannelFactory<ICustomerServiceChannel> _factory;

        public CustomerInfoData(ChannelFactory<ICustomerServiceChannel> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Gets the customer data from server.
        /// </summary>
        /// <param name="marketId">The market identifier.</param>
        /// <param name="application">The application.</param>
        /// <param name="languageName">Name of the language.</param>
        /// <param name="userName">Name of the user.</param>
        /// <returns>
        /// The ResultOfCustomerInfonCZiWXy0 Object
        /// </returns>
        internal ResultOfCustomerInfonCZiWXy0 GetCustomerInfoFromServer(string marketId,
            string application, string languageName, string userName)
        {
            // Declared outside the try so the catch and finally blocks can abort and dispose a
            // half-used channel.
            ICustomerServiceChannel innerChannel = null;

            try
            {
                // Initialization of the channel to send requests
                innerChannel = _factory.CreateChannel();

                LoggerHelper.Log.WriteDebug(
                    "Retrieving customer info from VALLERO, MarketId = {0}, Application = {1}, UserName = {2}".Fmt(marketId, application, userName));

                // Get the customer data
                var result = innerChannel.GetCustomerData(marketId, application, languageName, userName);

                LoggerHelper.Log.WriteDebug(
                    "Result code from Vallero server: {0} for user {1}".Fmt(result.ResultCode, userName));

                // Close the channel
                innerChannel.Close();

                return result;
            }
            catch (Exception ex)
            {
                // This logs only the endpoint; the exception itself is wrapped in the one thrown
                // below.
                LoggerHelper.Log.Write(LogMessage.ValleroGetCustomerInfoFailureCanNotConnectToServer, _factory.Endpoint.Address.Uri.AbsoluteUri);
                if (innerChannel != null)
                {
                    innerChannel.Abort();
                }

                // Only a faulted factory is aborted; a healthy one stays open because other
                // classes create channels from it.
                if (_factory != null && _factory.State == CommunicationState.Faulted)
                {
                    _factory.Abort();
                }

                throw new MultichannelValleroServerException("Error while trying to retrieve Customer Info from server.", ex);
            }
            finally
            {
                // Runs after either Close or Abort, so the channel is always disposed once it has
                // been created.
                if (innerChannel != null)
                {
                    // Dispose the instance
                    innerChannel.Dispose();
                }
            }
        }

        /// <summary>
        /// Maps the customer data.
        /// </summary>
        /// <param name="customerData">The customer data.</param>
        /// <returns>The CustomerData Ojbect</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="customerData" /> is a <b>null</b> reference.</exception>
        /// <exception cref="MultichannelValleroServerException">If Result code is null</exception>
        public static CustomerInfo MapCustomerInfo(ResultOfCustomerInfonCZiWXy0 customerData)
        {
            if (customerData == null)
            {
                throw new ArgumentNullException("customerData");
            }
            // The Result code should be 1
            if (customerData.ResultCode != 1 || customerData.Data == null)
            {
                // A success code with null Data is treated the same as a failure code.
                throw new MultichannelValleroServerException(customerData.ResultCode);
            }
            // Map the Object 
            return new CustomerInfo
            {
                Id = customerData.Data.CustomerID,
                FirstName = customerData.Data.FirstName,
                Gender = customerData.Data.Gender,
                LastName = customerData.Data.LastName,
                MiddleName = customerData.Data.MiddleName,
                NickName = customerData.Data.NickName,
                MonthOfBirth = customerData.Data.MonthOfBirth,
                YearOfBirth = customerData.Data.YearOfBirth,
                PreferredLanguage = customerData.Data.PreferredLanguage,
                Title = customerData.Data.Title
            };
        }
    }
}
