/*
 * Delegate for handlers that receive the clicked selection button control.
 */
using JaltaNex;

namespace ActionLib.Controls
{
    public delegate void SelectionButtonControlClickhandler(SelectionButtonControl selection);
}
