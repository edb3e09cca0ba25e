/*
 * Index-based focus contract: move to the first, next, previous or last item, jump to an index
 * with a bool result, and get the focused object.
 */
using System;

namespace JaltaNex.Interaction
{
    public interface IFocusable
    {
        int FocusedIndex { get; set; }
        
        void focusFirst();

        void focusNext();

        void focusPrevious();

        void focusLast();

        bool focusIndex(int index);

        Object getFocused();


    }
}
