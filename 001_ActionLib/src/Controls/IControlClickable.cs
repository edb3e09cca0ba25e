/*
 * Callback a control invokes on a click to notify its owner.
 */
using System.Windows;

namespace ActionLib.Controls
{
    public interface IControlClickable
    {
        void onClick();
    }
   
}
