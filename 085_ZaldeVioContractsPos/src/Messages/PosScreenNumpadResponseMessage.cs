/*
 * Returns the result of an on-screen numpad confirmation under sub-topic "ScreenNumpadResponse".
 * Response is not initialized, so it is null until a sender assigns it.
 */
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenNumpad;

namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Message response for screen numpad confirmation
    /// </summary>
    public class PosScreenNumpadResponseMessage : PosMessageBase
    {
        /// <summary>
        /// The constant is declared with new because it hides the inherited SubTopic property, and
        /// the constructor passes this constant to the base.
        /// </summary>
        public new const string SubTopic = "ScreenNumpadResponse";

        public PosScreenNumpadResponseMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public ScreenNumpadResponse Response
        {
            get;
            set;
        }
    }
}
