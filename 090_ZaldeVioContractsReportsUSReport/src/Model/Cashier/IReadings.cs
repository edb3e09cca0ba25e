/*
 * Exposes read-only opening, closing and difference decimals; the interface does not tie
 * Difference to the other two.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface IReadings
	{
		decimal Close { get; }

		decimal Opening { get; }

		decimal Difference { get; }
	}
}
