/*
 * Carries paging and ordering options for an outage item list: current page, whether to append
 * items, reverse order and a type.
 */
using System;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Outage {
    public class OutageListFilter {
    	public int ItemsCurrentPage { get; set; }
    	public bool AppendItems { get; set; }
    	public bool ReverseOrder { get; set; }
    	public string Type { get; set; }
    }
}
