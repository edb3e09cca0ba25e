/*
 * Splits a count and an amount into before-total and after-total parts, with ints for the counts
 * and doubles for the amounts. Nothing here enforces that qty equals beforeTotal plus afterTotal,
 * or the matching sum for the amounts.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IReduction
    {
        int qty
        {
            get;
            set;
        }
        int afterTotal
        {
            get;
            set;
        }
        int beforeTotal
        {
            get;
            set;
        }
        double amount
        {
            get;
            set;
        }
        double amountAfterTotal
        {
            get;
            set;
        }
        double amountBeforeTotal
        {
            get;
            set;
        }
    }
}
