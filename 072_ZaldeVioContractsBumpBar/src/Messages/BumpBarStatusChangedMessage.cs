/*
 * Message reporting a bump bar status change for a node, sent on the BumpBar topic with its own
 * subtopic.
 */
using ZaldeVio.Contracts.BumpBar.Models;

namespace ZaldeVio.Contracts.BumpBar.Messages
{
    public class BumpBarStatusChangedMessage : BumpBarMessageBase
    {
        public BumpBarStatus Status { get; set; }

        public string MessageId { get; set; }

        /// <summary>
        /// Fixed subtopic handed to the base constructor, which rejects blank values.
        /// </summary>
        public const string Subtopic = "BumpBarStatusChangedMessage";

        /// <summary>
        ///     Device status changed
        /// </summary>
        public BumpBarStatusChangedMessage(string nodeName, string logicalName = null) : base(nodeName, Subtopic,
            logicalName)
        {
        }
    }
}
