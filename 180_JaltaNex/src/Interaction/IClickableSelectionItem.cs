/*
 * Clickable selection item contract that carries a settable integer value.
 */
namespace JaltaNex.Interaction
{
    public interface IClickableSelectionItem : IClickable
    {

        int value { get; set; }
    }
}
