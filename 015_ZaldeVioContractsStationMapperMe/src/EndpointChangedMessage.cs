using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.StationMapper.Messages
{
    /// <summary>
    /// Carries the id of the endpoint that changed; subscribers match on the "EndpointChanged" name.
    /// </summary>
    public class EndpointChangedMessage : MessageBase
    {
        /// <summary>
        /// Name string must match what subscribers use to filter.
        /// </summary>
        public EndpointChangedMessage()
            : base("EndpointChanged")
        {
        }

        public string Id { get; set; }
    }
}
