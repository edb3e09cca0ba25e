/*
 * Contract for deciding whether a raw input string is acceptable.
 */
using System;
using System.Windows.Controls;

namespace JaltaNex.Action
{
    public interface IValidatable
    {
        bool validate(String input);        
    }
}
