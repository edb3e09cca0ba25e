using ZaldeVio.Driver.HttpDrivers.Model;

namespace ZaldeVio.Driver.HttpDrivers.LineDisplay
{
    /// <summary>
    /// Customer display request, same as the printer request but on the line display topic.
    /// </summary>
    public class LineDisplayRequestMessage : DeviceRequestMessage
    {
        /// <summary>
        /// The line display device topic
        /// </summary>
        public const string LineDisplayDeviceTopic = "LineDisplayDevice";

        /// <summary>
        /// Initializes a new instance of the <see cref="LineDisplayRequestMessage"/> class.
        /// </summary>
        /// <param name="api">The API.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="logicalName">Name of the logical.</param>
        public LineDisplayRequestMessage(string api, string nodeName, string logicalName = null) : base(LineDisplayDeviceTopic, api, nodeName, logicalName)
        {
        }
    }
}
