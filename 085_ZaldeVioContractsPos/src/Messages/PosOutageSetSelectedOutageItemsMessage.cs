/*
 * Carries the product codes selected in the outage-items list, and its sub-topic string is the
 * full class name. SelectedOutageProductCodes stays null until a sender assigns it.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosOutageSetSelectedOutageItemsMessage : PosMessageBase
    {
        public const string SubTopic = "PosOutageSetSelectedOutageItemsMessage";

        public PosOutageSetSelectedOutageItemsMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }


        public IEnumerable<string> SelectedOutageProductCodes
        {
            get;set;
        }
    }
}
