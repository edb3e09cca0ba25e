/*
 * Holds a named list of summary items. SetSummaryItems replaces the whole list, while
 * AddSummaryitem appends a single item.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class SummaryGroup
    {
        private readonly List<SummaryItem> _items;

        public SummaryGroup()
        {
            _items = new List<SummaryItem>();
        }

        public string Name { get; set; }

        public IEnumerable<SummaryItem> Items => _items;

        public void SetSummaryItems(IEnumerable<SummaryItem> summaryItems)
        {
            _items.Clear();
            _items.AddRange(summaryItems);
        }

        public void AddSummaryitem(SummaryItem summaryItem) => _items.Add(summaryItem);
    }
}
