/*
 * Carries the chosen pre-filters for the outage screen, and its sub-topic string is the full class
 * name. SelectedPreFilters stays null until a sender assigns it.
 */
using System.Collections.Generic;
namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosOutageSetSelectedPreFiltersMessage : PosMessageBase
    {
        public const string SubTopic = "PosOutageSetSelectedPreFiltersMessage";

        public PosOutageSetSelectedPreFiltersMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public IEnumerable<string> SelectedPreFilters
        {
            get;set;
        }
    }
}
