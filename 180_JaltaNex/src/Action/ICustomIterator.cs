/*
 * Contract for a two-way cursor over elements: jump to a given element, test whether a step
 * forward or back is possible, and read the current, next or previous element.
 */
using System;

namespace JaltaNex.Action
{
    interface ICustomIterator<T>
    {
        bool focus(T elem2focus);
        bool hasNext();
        bool hasPrevious();
        T Current { get; }
        T Next { get; }
        T Previous { get; }
    }
}
