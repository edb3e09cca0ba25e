/*
 * Clickable menu item contract that also carries a settable icon name.
 */
using System;

namespace JaltaNex.Interaction
{
    public interface IClickableMenuItem : IClickable
    {

        String IconName { get; set; }
    }
}
