using ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew
{
    /// <summary>
    /// Counter shown on the crew panel, with its active flag, timeout and message.
    /// </summary>
    public class UiGenericCounterData : UiMessageBase
    {

        public const string SubTopic = "GenericCounterData";

        public UiGenericCounterData(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// State of the counter active or not
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Timeout for the counter
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// message on the dynamic counter
        /// </summary>
        public string Message { get; set; }
    }
}
