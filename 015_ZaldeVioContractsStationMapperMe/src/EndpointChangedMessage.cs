using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.StationMapper.Messages
{
    /// <summary>
    /// Carries no payload; subscribers match on the "EndpointChanged" name alone.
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
    }
}
