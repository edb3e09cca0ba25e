/*
 * Key-handling contract that receives key event arguments plus a Keys value and returns a bool.
 */
using JaltaNex.Reader;
using System.Windows.Input;

namespace JaltaNex.Interaction
{
    public interface IPressable
    {
        bool onKeyPressed(KeyEventArgs kea, Keys keys);
    }
}
