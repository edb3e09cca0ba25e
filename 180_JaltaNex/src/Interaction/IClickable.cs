/*
 * Contract for reacting to a click that passes an untyped object argument.
 */
using System;

namespace JaltaNex.Interaction
{
    public interface IClickable
    {
        void onClick(Object o);
    }
}
