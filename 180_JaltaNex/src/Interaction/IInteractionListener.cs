/*
 * Groups click, navigation and key-press handling into one listener that also holds a settable
 * ContentManagerBase.
 */
using JaltaNex.ControlBase;

namespace JaltaNex.Interaction
{
    public interface IInteractionListener :IClickable, INavigatable, IPressable
    {
        ContentManagerBase ContentManager { get; set; }


    }
}
