/*
 * Focusable control contract for adding titled clickable menu items, each optionally marked as
 * having a submenu, or removing all items.
 */
using JaltaNex.Interaction;
using System;

namespace JaltaNex.ControlBase
{
    public interface IMenuControlBase : IControl, IFocusable
    {
        void addNewMenuItem(String title, IClickableMenuItem menuItem, bool hasSubMenu = false);

        void removeAllItems();
    }
}
