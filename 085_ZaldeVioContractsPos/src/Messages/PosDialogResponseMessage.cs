/*
 * Carries a dialog response under sub-topic "DialogResponse". The constructor starts
 * DialogResponse as a new empty object, so it is non-null unless a caller replaces it with null.
 */
using ZaldeVio.Contracts.Pos.Models.Dialogs;

namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosDialogResponseMessage : PosMessageBase
    {
        public const string SubTopic = "DialogResponse";

        public PosDialogResponseMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
            DialogResponse = new DialogResponse();
        }

        public DialogResponse DialogResponse
        {
            get; set;
        }
    }
}
