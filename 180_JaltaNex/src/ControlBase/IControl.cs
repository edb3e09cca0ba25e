/*
 * Exposes the WPF Control behind an implementer so a view can host it.
 */
using System.Windows.Controls;

namespace JaltaNex.ControlBase
{
    public interface IControl
    {
        Control getControl();
    }
}
