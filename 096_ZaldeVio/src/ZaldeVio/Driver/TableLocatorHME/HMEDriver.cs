/*
 * Resolves a tag id to the table where the tag was last located, by calling the HME service's
 * GTGet operation. GetTable checks the configured endpoint and parses the id as a long, then runs
 * the call through WithHmeProxy. WithHmeProxy builds a factory from the imported IChannelFactory,
 * creates a channel for that single call and tears both down afterward. The reply is mapped onto
 * TagInfo, and the table fields are filled only when a reference tag is attached. Any failure
 * yields a TagInfo with Error set, and _error limits exception logging to the first failure in a
 * row.
 */
namespace ZaldeVio.Driver.TableLocatorHME
{
    using ZaldeVio.Contracts.TableLocator;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.Logging;
    using Newtonsoft.Json;
    using System;
    using System.ComponentModel.Composition;
    using www.hme.com;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    [Export(typeof(ITableLocatorDriver))]
    public class HMEDriver : TableLocatorDriverBase
    {
        /// <summary>
        /// Set after a failed GTGet call and cleared by the next successful one, so consecutive
        /// failures log their details only once.
        /// </summary>
        private bool _error;
        /// <summary>
        /// Fallback used when Parameters has no serverEndpoint entry; it is empty, so GetTable then
        /// never calls the service.
        /// </summary>
        private string _serverEndPoint = "";

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public Framework.Tracing.ITrace Trace { get; set; }

        [Import]
        public IChannelFactory ChannelFactory { get; set; }

        /// <summary>
        /// Looked up in Parameters on every access, so a changed entry takes effect on the next
        /// call.
        /// </summary>
        public string ServerEndpoint
        {
            get
            {
                string serverEndpoint;

                if (Parameters.TryGetValue("serverEndpoint", out serverEndpoint))
                    return serverEndpoint;
                else
                    return _serverEndPoint;
            }
        }

        public override TagInfo GetTable(string tagId)
        {
            long parsedTagId;

            // Both conditions are tested again inside the branch so that each cause gets its own
            // log line.
            if (string.IsNullOrWhiteSpace(ServerEndpoint) || !ParseTagId(tagId, out parsedTagId))
            {
                if (string.IsNullOrWhiteSpace(ServerEndpoint))
                    Logger.WriteDebug("The HME server endpoint is not defined in the configuration file. The server endpoint needs to be defined for HME driver to work.".Fmt(tagId));

                if (!ParseTagId(tagId, out parsedTagId))
                    Logger.WriteDebug("The tag Id {0} for TableLocator HME is in an incorrect format.".Fmt(tagId));
            }
            else
            {
                try
                {
                    // GTGet runs on a channel created for this call only, and that channel is
                    // closed again before the result is used.
                    var hmeGuestTag = this.WithHmeProxy(hme => hme.GTGet(parsedTagId));

                    _error = false;
                    // The reply is serialized to JSON so the trace shows every field, or null when
                    // nothing came back.
                    Trace.Write("HME driver, call to GTGet returned: {0}".Fmt(JsonConvert.SerializeObject(hmeGuestTag)));

                    // A null reply falls through to the error TagInfo at the end of the method.
                    if (hmeGuestTag != null)
                    {
                        var tagInfo = new TagInfo()
                        {
                            TagId = hmeGuestTag.SerialNumber.ToString(),
                            Name = hmeGuestTag.Name,
                            Active = hmeGuestTag.Active,
                            StartDateTime = hmeGuestTag.ActiveDateTime,
                            Details = null,
                            Error = false
                        };

                        // HME puts the ReferenceTag info within GuestTagInfo
                        var referenceTag = hmeGuestTag.LocateReferenceTag;

                        // Without a located reference tag, TableId, TableName and EndDateTime are
                        // left unset.
                        if (referenceTag != null)
                        {
                            tagInfo.TableId = referenceTag.SerialNumber.ToString();
                            tagInfo.TableName = referenceTag.Name;
                            tagInfo.EndDateTime = referenceTag.LocateDateTime;
                        }

                        return tagInfo;
                    }
                }
                catch (Exception ex)
                {
                    // Only the first failure in a run is logged; later ones stay silent until a
                    // successful call clears _error.
                    if (!_error)
                    {
                        Logger.WriteDebug("The call to GTGet with TagId {0} returned no results.".Fmt(tagId));
                        Logger.WriteDebug("GetTable exception: {0}.".Fmt(ex.Message));
                        Logger.WriteDebug("GetTable stacktrace: {0}.".Fmt(ex.StackTrace));
                        _error = true;
                    }
                }
            }

            // Reached on a missing endpoint, a bad id, a null reply or an exception, and carries
            // the raw tagId.
            return new TagInfo()
            {
                TagId = tagId,
                Error = true
            };
        }

        /// <summary>
        /// For example, "12345" yields 12345 and true, while "12a" or a number beyond
        /// Int64.MaxValue yields false and a log line.
        /// </summary>
        private bool ParseTagId(string tagId, out long parsedTagId)
        {
            var parseResult = Int64.TryParse(tagId, out parsedTagId);

            if (!parseResult)
                Logger.WriteDebug("Could not parse tag id number {0}. Needs to be a valid long value.".Fmt(tagId));
            return parseResult;
        }

        /// <summary>
        /// Runs func against a fresh channel and returns its result; the finally block cleans up
        /// whether func returns or throws, and any exception still reaches the caller.
        /// </summary>
        T WithHmeProxy<T>(Func<IAPIService, T> func)
        {

            IChannelFactory<IAPIService> cf = null;
            IAPIService factory = null;
            try
            {
                cf = ChannelFactory.CreateProxy<IAPIService>(ServerEndpoint);
                // The channel gets the same address the factory was built with.
                factory = cf.CreateChannel(new EndpointAddress(ServerEndpoint));

                return func(factory);
            }
            finally
            {
                // Channel is closed before its factory; a faulted channel, or one whose Close
                // throws, is aborted instead.
                var channel = factory as ICommunicationObject;
                if (channel != null)
                {
                    try
                    {
                        // Closing a faulted channel would throw, so it is aborted instead; if
                        // Close itself fails, Abort follows, so the factory below is still closed.
                        if (channel.State == CommunicationState.Faulted) channel.Abort();
                        else channel.Close();
                    }
                    catch (Exception)
                    {
                        channel.Abort();
                    }
                }
                // Closed last, after its channel; if CreateChannel threw, cf exists without a
                // channel and is still closed here.
                if (cf != null) cf.Close();
            }
        }
    }
}
