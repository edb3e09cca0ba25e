/*
 * JSON shape of a cutover reply: a closure id, a terminal total, and per-card-type counts and
 * totals, all as strings.
 */
using System.Collections.Generic;

public class CutoverReply
{
	public string ClosureId { get; set; }
	public string TerminalTotal { get; set; }
	public List<CardTotal> Details { get; set; }
}

public class CardTotal
{
	public string Type { get; set; }
	public string TransactionCount { get; set; }
	public string TransactionTotal { get; set; }
}
