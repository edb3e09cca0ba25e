namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Message to notify a screen has timed out
    /// </summary>
    public class PosScreenTimeoutMessage: PosMessageBase
    {
        public const string SubTopic = "ScreenTimeout";

        public PosScreenTimeoutMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// Number of the screen that timed out; 0 if the sender leaves it unset.
        /// </summary>
        public int ScreenNumber
        {
            get;
            set;
        }
    }
}
