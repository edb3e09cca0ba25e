/*
 * Sale kinds eat-in, take-out, other, numbered 0 to 2 by default.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
public enum SaleTypeIdentification
{
	EatIn,
	TakeOut,
	Other
}
}
