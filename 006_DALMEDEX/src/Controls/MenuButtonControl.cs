/*
 * Declares the click callback type, which receives the clicked MenuButtonControl.
 */
using System.Windows.Controls;

namespace DALMEDEX.Controls {
    public delegate void MenuButtonControlClickhandler(MenuButtonControl menu);
}
