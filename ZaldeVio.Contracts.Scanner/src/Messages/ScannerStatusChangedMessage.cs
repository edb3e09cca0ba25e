using ZaldeVio.Contracts.Scanner.Models;

namespace ZaldeVio.Contracts.Scanner.Messages
{
    public class ScannerStatusChangedMessage : ScannerMessageBase
    {
        public ScannerStatus Status { get; set; }

        /// <summary>
        /// The subtopic the scanner driver listens on (099 subscribes with this name).
        /// </summary>
        public const string Subtopic = "ScannerStatusChangedMessage";

        public ScannerStatusChangedMessage(string nodeName, string logicalName = null) : base(nodeName, Subtopic, logicalName)
        {
        }
    }
}
