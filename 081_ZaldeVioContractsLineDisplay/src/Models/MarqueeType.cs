/*
 * Marquee directions for display calls; None is zero, so it is the default.
 */
namespace ZaldeVio.Contracts.LineDisplay.Models
{
	public enum MarqueeType
	{
		None,
		Top,
		Bottom,
		Left,
		Right
	}
}
