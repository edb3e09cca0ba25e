/*
 * Message under sub-topic "OutageClickOnSearch" that carries the selected search entries.
 * SelectedSearch is not initialized, so it stays null until a sender assigns it.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosOutageClickOnSearchMessage : PosMessageBase
    {
        public const string SubTopic = "OutageClickOnSearch";

        public PosOutageClickOnSearchMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }


        public IEnumerable<string> SelectedSearch
        {
            get;set;
        }
    }
}
