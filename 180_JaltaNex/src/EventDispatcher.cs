/*
 * Forwards clicks, back, home and key input to whichever interaction listener is set as
 * CurrentState, and does nothing while it is null.
 */
using JaltaNex.ControlBase;
using JaltaNex.Interaction;
using JaltaNex.Reader;
using System.Windows.Input;

namespace JaltaNex
{
    internal class EventDispatcher : IInteractionListener, IClickable, INavigatable, IPressable
    {
        public IInteractionListener CurrentState { get; set; }

        public ContentManagerBase ContentManager { get; set; }

        public void onClick(object o)
        {
            if (CurrentState != null) CurrentState.onClick(o);
        }

        public void onBackPressed()
        {
            if (CurrentState != null) CurrentState.onBackPressed();
        }

        public void onHomePressed()
        {
            if (CurrentState != null) CurrentState.onHomePressed();

        }

        public bool onKeyPressed(KeyEventArgs kea, Keys keys)
        {
            // The key enum is compared as an integer with the values in keys. BACK maps to
            // onBackPressed, ESCAPE to onHomePressed, and any other key goes to the state's own
            // onKeyPressed.
            int key = (int)kea.Key;
            if (CurrentState != null)
            {
                if (key == keys.BACK)
                {
                    CurrentState.onBackPressed();
                    return true;
                }
                else if (key == keys.ESCAPE)
                {
                    CurrentState.onHomePressed();
                    return true;
                }
                else
                {
                    CurrentState.onKeyPressed(kea, keys);
                    // Returns true whenever a state exists, whatever the state's onKeyPressed
                    // returns, and false only when there is no state.
                    return true;
                }
            }
            return false;
        }


    }
}
