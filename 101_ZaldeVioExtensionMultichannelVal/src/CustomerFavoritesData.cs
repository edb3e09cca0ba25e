using System;
using ZaldeVio.Contracts.PosContracts.Exceptions;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using RemoteOrderInterface.Common.CustomClasses;
using RemoteOrderInterface.Customer.Contracts;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using System.ServiceModel;
using System.Collections.Generic;

namespace ZaldeVio.Extension.Multichannel.Vallero
{
    /// <summary>
    /// Customer Favorites.
    /// </summary>
    public class CustomerFavoritesData
    {
        /// <summary>
        /// The factory is shared with CustomerInfoData when built by DefaultWcfProxyServer, so a
        /// fault handled there can abort this factory as well.
        /// </summary>
        private readonly ChannelFactory<ICustomerServiceChannel> _factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerFavoritesData"/> class.
        /// </summary>
        /// <param name="factory">The  Chanel factory instance</param>
        public CustomerFavoritesData(ChannelFactory<ICustomerServiceChannel> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Gets the customers favorites data from server initial.
        /// </summary>
        /// <param name="marketId">The market identifier.</param>
        /// <param name="application">The application.</param>
        /// <param name="userName">Name of the user.</param>
        /// <returns>
        /// The ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 Object
        /// </returns>
        internal ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 GetFavoritesFromServer(string marketId,
            string application, string userName)
        {
            // Declared outside the try so the catch and finally blocks can abort and dispose a
            // channel that was already created.
            ICustomerServiceChannel innerChannel = null;

            try
            {
                // Initialization of the channel to send requests
                innerChannel = _factory.CreateChannel();

                LoggerHelper.Log.WriteDebug(
                    "Retrieving favorites info from VALLERO, MarketId = {0}, Application = {1}, UserName = {2}".Fmt(marketId, application, userName));

                // The server result is returned unchecked; a ResultCode other than 1 is only
                // turned into an exception later by MapCustomerFavorites.
                var favoritesResult = innerChannel.GetFavorites(marketId, application, userName);

                LoggerHelper.Log.WriteDebug(
                    "Result code from Vallero server: {0} for user {1}".Fmt(favoritesResult.ResultCode, userName));

                // Close the channel
                innerChannel.Close();

                return favoritesResult;
            }
            catch (Exception ex)
            {
                // This logs only the endpoint address; the original exception travels as the inner
                // exception of the one thrown below.
                LoggerHelper.Log.Write(LogMessage.ValleroGetFavoritesFailureCanNotConnectToServer, _factory.Endpoint.Address.Uri.AbsoluteUri);

                if (innerChannel != null)
                {
                    // A faulted WCF channel must be aborted rather than closed, because Close on a
                    // faulted channel throws again.
                    innerChannel.Abort();
                }

                throw new MultichannelValleroServerException("Error while trying to retrieve User Favorites from server.", ex);
            }
            finally
            {
                // Runs on both paths, so after a successful Close or after Abort the channel is
                // disposed exactly once.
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
        /// <param name="customerFavoritesData">The customer data.</param>
        /// <returns>
        /// The CustomerData Ojbect
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="customerFavoritesData" /> is a <b>null</b> reference.</exception>
        /// <exception cref="MultichannelValleroServerException">If Result code is null</exception>
        public static CustomerFavorites MapCustomerFavorites(ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 customerFavoritesData)
        {
            if (customerFavoritesData == null)
            {
                throw new ArgumentNullException("customerFavoritesData");
            }
            // The Result code should be 1
            if (customerFavoritesData.ResultCode != 1 || customerFavoritesData.Data == null)
            {
                // This fires both for a non-success code and for a success code that carries no
                // data.
                throw new MultichannelValleroServerException(customerFavoritesData.ResultCode);
            }
            // Map the Object 
            var customerFavorites= new CustomerFavorites();
            foreach (var favoriteData in customerFavoritesData.Data)
            {
                // Products stays null, not empty, for a favourite without item data, so callers
                // must check for null.
                IList<ProductBase> products = null;
                if (favoriteData.Data != null)
                {
                    // Each favourite's items are mapped to flat ProductBase entries with one level
                    // of choices and customizations.
                    products = FetchAndBindProducts(favoriteData.Data);
                }
                customerFavorites.Favorites.Add(new Favorite
                {
                    Id = favoriteData.FavoriteID,
                    Name = favoriteData.Name,
                    Products = products
                });
            }
            return customerFavorites;
        }

        /// <summary>
        /// Fetches all the products with the given details.
        /// </summary>
        /// <param name="data"> Collection of product view input </param>
        /// <returns> Returns Collection of Offer or coupon calculated data </returns>
        private static IList<ProductBase> FetchAndBindProducts(IEnumerable<RemoteOrderInterface.Product.Contracts.ProductViewInput> data)
        {
            var retProducts = new List<ProductBase>();

            foreach (var input in data)
            {
                var oProduct = new ProductBase
                {
                    Code = input.ProductCode,
                    Quantity = input.Quantity,
                };

                // If Choices are present in the favorite item
                if (input.Choices != null)
                {
                    foreach (var choice in input.Choices)
                    {
                        var productBase = new ProductBase
                        {
                            Code = choice.ProductCode,
                            Quantity = choice.Quantity
                        };
                        // Only code and quantity are copied for each choice; nested choices of a
                        // choice are not carried over.
                        oProduct.Choices.Add(productBase);
                    }
                }
                // If Customizations are present in the favorite item
                if (input.Customizations != null)
                {
                    foreach (var customization in input.Customizations)
                    {
                        var productBase = new ProductBase
                        {
                            Code = customization.ProductCode,
                            Quantity = customization.Quantity
                        };
                        oProduct.Customizations.Add(productBase);
                    }
                }
                // Items keep the server order, and duplicate product codes stay as separate
                // entries.
                retProducts.Add(oProduct);
            }
            return retProducts;
        }
    }
}
