/*
 * Resolves a tag ID to a table by asking a remote service for its active orders over HTTP and
 * JSON. GetTable checks the endpoint and key read from Parameters, then WithLrsProxy opens a
 * per-call channel from a lazily built, shared channel factory. When InjectCredentials is set, the
 * call runs inside a context that adds a Basic Authorization header built from ApiKey. The first
 * order whose name equals the tag becomes a TagInfo, and any miss or failure yields a TagInfo
 * flagged as an error.
 */
namespace ZaldeVio.Driver.TableLocatorLRS
{
	using System;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Net;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.ServiceModel.Description;
	using System.ServiceModel.Web;
	using System.Text;

	using ZaldeVio.Contracts.TableLocator;
	using ZaldeVio.Framework;
	using ZaldeVio.Framework.Logging;

	[Export(typeof(ITableLocatorDriver))]
	public class LrsDriver : TableLocatorDriverBase
	{
		/// <summary>
		/// Guards the one-time creation of _cachedFactory so that concurrent first callers build
		/// only one factory.
		/// </summary>
		private readonly object _lockObject = new Object();

		/// <summary>
		/// Filled on the first read of EncodedCredentials and reused afterwards, even if Parameters
		/// later change.
		/// </summary>
		private string _cachedEncodedCredentials;
		private IChannelFactory<ILrsService> _cachedFactory;

        /// <summary>
        /// When false, WithLrsProxy calls the channel directly and this class adds no Authorization
        /// header.
        /// </summary>
        public bool InjectCredentials { get; set; } = true;

		public string ApiKey
		{
			get
			{
				string apiKey;

				// A missing key gives an empty string, which AreParametersValid treats as not
				// configured.
				return Parameters.TryGetValue("apiKey", out apiKey) ? apiKey : string.Empty;
			}
		}

        public IChannelFactory<ILrsService> ChannelFactory
        {
            get
            {
                // The outer test skips the lock once the factory exists, and the inner test stops
                // a thread that waited on the lock from building a second factory.
                if(_cachedFactory == null)
                {
                    lock (_lockObject)
                    {
                        if(_cachedFactory == null)
                        {
                            _cachedFactory = CreateAndOpenProxy();
                        }
                    }
                }

                return _cachedFactory;
            }
            // The setter bypasses the lock, and a factory set before the first read means
            // CreateAndOpenProxy never runs.
            set { _cachedFactory = value; }
        }

		[Import]
		public ILogger Logger { get; set; }

		public string ServerEndpoint
		{
			get
			{
				string uri;

				return Parameters.TryGetValue("serverEndpoint", out uri) ? uri : string.Empty;
			}
		}

		private string EncodedCredentials => _cachedEncodedCredentials ?? (_cachedEncodedCredentials = GetEncodedCredentials());

		/// <summary>
		/// Reading ChannelFactory here builds and opens a factory if none exists yet, and that
		/// factory is then closed.
		/// </summary>
		public override void Dispose()
		{
			(ChannelFactory as ICommunicationObject)?.Close();

			base.Dispose();
		}

		public override TagInfo GetTable(string tagId)
		{
			if (AreParametersValid(tagId))
			{
				try
				{
					// The lambda runs inside WithLrsProxy, so fetching the orders and matching the
					// tag both happen while the channel is open.
					var matchingOrder = WithLrsProxy((ILrsService channel) =>
						{
							var activeOrdersData = channel.GetActiveOrders();

							return GetMatchingOrder(activeOrdersData, tagId);
						});

					if (matchingOrder != null)
					{
						// EndDateTime is taken only for a "located" order, compared
						// case-insensitively, and is otherwise DateTime.MinValue; parsing the date
						// strings can throw, and the catch below handles that.
						var tagInfo = new TagInfo
						{
							TagId = matchingOrder.TagId,
							Active = true,
							StartDateTime = matchingOrder.CreatedDate,
							EndDateTime = matchingOrder.State.Equals("located", StringComparison.InvariantCultureIgnoreCase) ? matchingOrder.LastStateStartedDate : default(DateTime),
							Details = null,
							Error = false,
							TableId = matchingOrder.Location,
						};

						return tagInfo;
					}
				}
				catch (Exception ex)
				{
					// Failures from the channel, deserialization or date parsing are logged at
					// debug level and not rethrown.
					Logger.WriteDebug(ex.Message);
					Logger.WriteDebug(ex.StackTrace);
				}
			}

			// Reached on invalid input, no matching order, or any exception, and only TagId and
			// Error are set.
			return new TagInfo { TagId = tagId, Error = true };
		}

		private bool AreParametersValid(string tagId)
		{
            // The checks run endpoint, then tag, then key, and stop at the first failure, so each
            // call logs a single reason.
            if (string.IsNullOrWhiteSpace(ServerEndpoint))
            {
                Logger.WriteDebug("The LRS server endpoint is not defined in the configuration file. The server endpoint needs to be defined for LRS driver to work.");

                return false;
            }

            if (string.IsNullOrWhiteSpace(tagId))
            {
                Logger.WriteDebug("The tag ID '{0}' is not valid.".Fmt(tagId));

                return false;
            }

            if (string.IsNullOrWhiteSpace(ApiKey))
            {
                Logger.WriteDebug("The API key is not defined in the configuration file. The API key is required for the LRS gateway authentication.");

                return false;
            }

            return true;
        }

		private IChannelFactory<ILrsService> CreateAndOpenProxy()
		{
			var binding = new LrsWebHttpBinding();

			// WebHttpBehavior maps GetActiveOrders to a GET of its UriTemplate under
			// ServerEndpoint.
			var channelFactory = new ChannelFactory<ILrsService>(binding, ServerEndpoint)
			{
				Endpoint =
				{
					Behaviors =
					{
						new WebHttpBehavior()
					}
				}
			};

			// The behaviors collection is keyed by type, so this leaves the credentials added
			// below as the only ClientCredentials behavior.
			channelFactory.Endpoint.Behaviors.RemoveAll<ClientCredentials>();

			// The API key becomes the Basic user name with an empty password, matching the
			// binding's Basic credential type.
			var credentials = new ClientCredentials
			{
				UserName = { UserName = ApiKey, Password = string.Empty }
			};

			channelFactory.Endpoint.Behaviors.Add(credentials);
			channelFactory.Open();

			return channelFactory;
		}

		private string GetEncodedCredentials()
		{
			// For example, the key "abc" gives "abc:", which encodes to "YWJjOg==".
			var credentials = string.Format("{0}:{1}", ApiKey, string.Empty);

			return Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
		}

		private TrackedOrder GetMatchingOrder(ActiveOrdersData activeOrdersData, string tagId)
		{
			// A null reply counts as no match.
			if (activeOrdersData == null)
			{
				return null;
			}

			// Uses an exact, case-sensitive match, so the first order wins and later duplicates
			// are ignored.
			return activeOrdersData.TrackedOrders.FirstOrDefault(trackedOrder => tagId == trackedOrder.TagId);
		}

	    private T WithInjectedCredentials<T>(ILrsService channel, Func<ILrsService, T> operation)
	    {
	        // The scope points WebOperationContext.Current at this channel's outgoing context, so
	        // the header must be set and the call made inside it.
	        using (new OperationContextScope((IContextChannel)channel))
	        {
	            if (WebOperationContext.Current != null)
	            {
	                WebOperationContext.Current.OutgoingRequest.Headers[HttpRequestHeader.Authorization] = "Basic " + EncodedCredentials;

	                return operation(channel);
	            }

	            // GetTable catches this like any other failure.
	            throw new NullReferenceException("The web operation context could not be set.");
	        }
	    }

        private T WithLrsProxy<T>(Func<ILrsService, T> operation)
        {
            ILrsService channel = null;

            // The finally closes the channel whether the operation returns or throws.
            try
            {
                channel = ChannelFactory.CreateChannel(new EndpointAddress(ServerEndpoint));

                if (channel != null)
                {
                    if (InjectCredentials)
                    {
                        return WithInjectedCredentials(channel, operation);
                    }

                    return operation(channel);
                }

                // For GetTable, T is a reference type, so this is null and reads as no matching
                // order.
                return default(T);
            }
            finally
            {
                (channel as IClientChannel)?.Close();
            }
        }
	}
}
