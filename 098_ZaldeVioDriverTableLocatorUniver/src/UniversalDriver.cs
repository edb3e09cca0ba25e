/*
 * Resolves a tag to table information by calling the remote universal service and translating its
 * reply, or its failure, into a TagInfo. GetTable first checks the configured serverEndpoint
 * parameter and the tag id, then runs the call through WithUniversalProxy. That method builds a
 * factory and channel for the endpoint from the imported ChannelFactory and tears down whichever
 * of them it created once the call ends. Failures raised during the call come back as TagInfo
 * values with Error set rather than as exceptions, so callers inspect Error instead of catching.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Channels;

using ZaldeVio.Contracts.TableLocator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;

using Newtonsoft.Json;

namespace ZaldeVio.Driver.TableLocatorUniversal
{
    [Export(typeof (ITableLocatorDriver))]
    public class UniversalDriver : TableLocatorDriverBase
    {
        /// <summary>
        /// Reported when no HTTP reply exists or a non-web exception occurs, so callers can tell
        /// these cases apart from HTTP status codes.
        /// </summary>
        private const string CommunicationFailureErrorCode = "9999";
        
        [Import]
        public IChannelFactory ChannelFactory { get; set; }

        [Import]
        public ILogger Logger { get; set; }
        
        [Import]
        public ITrace Trace { get; set; }

        /// <summary>
        /// Reads serverEndpoint from the base class Parameters; a missing key yields an empty
        /// string rather than null, which AreParametersValid then rejects.
        /// </summary>
        public string ServerEndpoint
        {
            get
            {
                string serverEndpoint;
                if (!Parameters.TryGetValue("serverEndpoint", out serverEndpoint))
                {
                    return string.Empty;
                }
                return serverEndpoint;
            }
        }

        public override TagInfo GetTable(string tagId)
        {
            TagInfo tableInfo;
            // An invalid endpoint or tag id short-circuits with only a description and no error
            // code; the reason is logged at debug level by AreParametersValid.
            if (!AreParametersValid(tagId))
            {
                tableInfo = new TagInfo
                {
                    Error = true,
                    ErrorDescription = "Invalid parameters",
                };
            }
            else
            {
                try
                {
                    // WithUniversalProxy hands back whatever Tag returns, including null, which is
                    // handled below.
                    var response = WithUniversalProxy<ServiceTagInfo>(universal => universal.Tag(tagId));
                    // A null reply is serialized as "null"; an exception thrown while tracing is
                    // caught below like a service failure.
                    Trace.Write("Universal driver, call to GetTable returned: {0}".Fmt(JsonConvert.SerializeObject(response)));

                    if (response != null)
                    {
                        // Enabled and Active are set true for any non-null reply, even one
                        // carrying an ErrorCode; Error depends only on ErrorCode, so a null or
                        // empty code counts as success.
                        tableInfo = new TagInfo
                        {
                            TagId = response.TagId,
                            Enabled = true,
                            Active = true,
                            StartDateTime = response.LocatorStartDate,
                            TableId = response.LocatorInformation,
                            EndDateTime = response.LocatorEndDate,
                            CustomerReadinessStatus = response.CustomerReadinessStatus,
                            Details = null,
                            Error = !string.IsNullOrEmpty(response.ErrorCode),
                            ErrorCode = response.ErrorCode,
                            ErrorDescription = response.ErrorDescription
                        };
                    }
                    else
                    {
                        tableInfo = new TagInfo()
                        {
                            Error = true,
                            ErrorDescription = "Invalid response",
                        };
                    }
                }
                catch (System.Net.WebException ex)
                {
                    // An HTTP error reply carries a response: the name of its status code becomes
                    // ErrorCode (NotFound for a 404), and its status text becomes the description.
                    if (ex.Response != null)
                    {
                        tableInfo = new TagInfo()
                        {
                            Error = true,
                            ErrorCode = ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString(),
                            ErrorDescription = ((System.Net.HttpWebResponse)ex.Response).StatusDescription
                        };
                    }
                    else
                    {
                        // Without a response the request never got an HTTP reply, so the inner
                        // exception's message is used when one is present.
                        tableInfo = new TagInfo()
                        {
                            Error = true,
                            ErrorCode = CommunicationFailureErrorCode,
                            ErrorDescription = ex.InnerException != null ? ex.InnerException.Message : ex.Message
                        };
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure, including one raised while creating the factory, maps to
                    // the same failure code with only its top-level message.
                    tableInfo = new TagInfo()
                    {
                        Error = true,
                        ErrorCode = CommunicationFailureErrorCode,
                        ErrorDescription = ex.Message
                    };
                }
            }
            return tableInfo;
        }

        /// <summary>
        /// The endpoint is checked before the tag id, so when both are missing only the endpoint
        /// message is logged; whitespace-only values count as missing.
        /// </summary>
        private bool AreParametersValid(string tagId)
        {
            if (string.IsNullOrWhiteSpace(ServerEndpoint))
            {
                Logger.WriteDebug(
                    "The Universal server endpoint is not defined in the configuration file. " +
                    "The server endpoint needs to be defined for Universal driver to work.");
                return false;
            }

            if (string.IsNullOrWhiteSpace(tagId))
            {
                Logger.WriteDebug("The tag ID '{0}' is not valid.".Fmt(tagId));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs func against a fresh channel to ServerEndpoint and releases whatever channel and
        /// factory were created, whether func returns or throws; exceptions still propagate to
        /// GetTable.
        /// </summary>
        private T WithUniversalProxy<T>(Func<IUniversalService, T> func)
        {
            IChannelFactory<IUniversalService> clientProvider = null;
            IUniversalService proxy = null;

            try
            {
                // Note it's possible that CreateProxy throws an exception and in that 
                // case we can't really connect to the server so we don't close any
                // channels or channel factories.
                clientProvider = ChannelFactory.CreateProxy<IUniversalService>(ServerEndpoint);

                // This call doesn't throw an exception. If the services are accesed
                // then the exceptions will be thrown from the func delegate.
                proxy = clientProvider.CreateChannel(new EndpointAddress(ServerEndpoint));
                return func(proxy);
            }
            finally
            {
                // proxy stays null if CreateProxy or CreateChannel threw, so the cast yields null
                // and channel cleanup is skipped.
                var communicationObject = proxy as IClientChannel;
                if (communicationObject != null)
                {
                    // A faulted channel cannot be closed gracefully, so it is aborted; Close on a
                    // healthy channel can still fail with a communication or timeout error, and
                    // Abort then releases it instead.
                    if (communicationObject.State == CommunicationState.Faulted)
                    {
                        communicationObject.Abort();
                    }
                    else
                    {
                        try
                        {
                            communicationObject.Close();
                        }
                        catch (CommunicationException)
                        {
                            communicationObject.Abort();
                        }
                        catch (TimeoutException)
                        {
                            communicationObject.Abort();
                        }
                    }
                }

                // The factory is closed only after its channel has been released.
                if (clientProvider != null)
                {
                    clientProvider.Close();
                }
            }
        }
    }
}
