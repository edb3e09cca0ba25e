/*
 * Carries the product codes selected in the available-items list, and its sub-topic string is the
 * full class name. SelectedProductCodes is not initialized, so it stays null until assigned.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosOutageSetSelectedAvailableItemsMessage : PosMessageBase
    {
        public const string SubTopic = "PosOutageSetSelectedAvailableItemsMessage";

        public PosOutageSetSelectedAvailableItemsMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public IEnumerable<string> SelectedProductCodes
        {
            get;set;
        }
    }
}
