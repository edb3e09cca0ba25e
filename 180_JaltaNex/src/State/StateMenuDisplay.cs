/*
 * Handles input while a menu is on screen: item clicks, digit keys, arrow keys, back and escape.
 * The constructor hands itself to the menu as its listener. lastDisplayedMenu is the menu that
 * back and home navigate from. A clicked item with children opens its child menu, and a leaf item
 * passes its actions to the content manager. Moving focus and activating the focused element are
 * left to the content manager's menu control.
 */
using JaltaNex.ControlBase;
using JaltaNex.Interaction;
using JaltaNex.Menu;
using JaltaNex.Reader;
using System.Windows.Input;

namespace JaltaNex.State
{
    class StateMenuDisplay : IInteractionListener
    {
        MenuItem lastDisplayedMenuItem;
        Menu.Menu lastDisplayedMenu;
        ContentManagerBase __contentManager;
        public ContentManagerBase ContentManager { get => __contentManager; set => __contentManager = value; }

        public StateMenuDisplay(ContentManagerBase contentManagerBase, Menu.Menu menu)
        {
            ContentManager = contentManagerBase;
            lastDisplayedMenu = menu;            
            menu.setListener(this);              
        }

        /// <summary>
        /// Anything that is not a MenuItem is ignored. lastDisplayedMenu is set to the clicked
        /// item's Parent, not to the child menu being opened.
        /// </summary>
        public void onClick(object o)
        {                        
            if (o is MenuItem){
              
              MenuItem item = (MenuItem)o;
              lastDisplayedMenu = item.Parent;
                
                if (item.HasChild)
                {                  
                    ContentManager.showMenu(item.childs);
                    lastDisplayedMenuItem = item;
                }
                else {
                    ContentManager.showAction(item.menuItemActions, item);
                }
            }           
        }

        /// <summary>
        /// Takes the Root item of lastDisplayedMenu and shows that item's Parent menu, recording it
        /// as the new lastDisplayedMenu. Nothing happens when lastDisplayedMenu or its Root is
        /// null.
        /// </summary>
        public void onBackPressed()
        {
            if (lastDisplayedMenu != null)
            {                
                MenuItem item = lastDisplayedMenu.Root;                
                if (item != null)
                {
                    Menu.Menu newParentMenu = item.Parent;
                    lastDisplayedMenu = newParentMenu;
                    ContentManager.showMenu(newParentMenu);
                }
            }
        }

        /// <summary>
        /// Jumps straight to the menu that getMostTop returns, no matter how deep the current one
        /// is.
        /// </summary>
        public void onHomePressed()
        {
            if(lastDisplayedMenu != null)
            {               
                Menu.Menu temp = Menu.Menu.getMostTop(lastDisplayedMenu);
                lastDisplayedMenu = temp;
                ContentManager.showMenu(temp);                
            }
        }

        /// <summary>
        /// Digits are checked before the keys mapping. 0 on the main row or the numpad acts as
        /// back, and 1 to 9 open items by level. Otherwise RIGHT and UP both move focus forward,
        /// LEFT and DOWN move it backward, and ENTER clicks the focused element only if it is
        /// IClickable, though the key counts as handled either way.
        /// </summary>
        public bool onKeyPressed(KeyEventArgs kea,Keys keys)
        {
            int key;
            if ((key = isNumeric(kea)) != -1)
            {
                if(key == 0)
                {
                    onBackPressed();
                    return true;
                }
                else
                {                   
                    openByLevel(key);                    
                    return true;
                }
            }

            key = (int)kea.Key;

            if (key == keys.BACK)
            {
                onBackPressed();
                return true;
            }           
            else if (key == keys.ENTER)
            {
                object p = ContentManager.MenuControlBase.getFocused();
                if (p is IClickable)
                    ((IClickable)p).onClick(p);                    
                return true;
            }
            else if (key == keys.RIGHT || key == keys.UP)
            {
                ContentManager.MenuControlBase.focusNext();
                return true;
            }
            else if (key == keys.LEFT || key == keys.DOWN)
            {
                ContentManager.MenuControlBase.focusPrevious();
                return true;
            }
            else if (key == keys.ESCAPE)
            {
                onHomePressed();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clicks every item in lastDisplayedMenu.menuList whose Level equals the digit, in list
        /// order. Pressing 3 or NumPad3 clicks the items with Level 3. If no item matches, nothing
        /// happens, yet the key is still reported as handled.
        /// </summary>
        private void openByLevel(int index)
        {
            lastDisplayedMenu.menuList.ForEach(o => {
                if (o.Level == index)                
                    o.onClick(null);                                
            });
        }
      /// <summary>
      /// Returns -1 for every key that is not a digit, and the caller reads -1 as no digit.
      /// </summary>
      private int isNumeric(KeyEventArgs kea)
        {
            switch (kea.Key)
            {
                case Key.D0:
                case Key.NumPad0:
                    return 0;
                case Key.D1:
                case Key.NumPad1:
                    return 1;
                case Key.D2:
                case Key.NumPad2:
                    return 2;
                case Key.D3:
                case Key.NumPad3:
                    return 3;
                case Key.D4:
                case Key.NumPad4:
                    return 4;
                case Key.D5:
                case Key.NumPad5:
                    return 5;
                case Key.D6:
                case Key.NumPad6:
                    return 6;
                case Key.D7:
                case Key.NumPad7:
                    return 7;
                case Key.D8:
                case Key.NumPad8:
                    return 8;
                case Key.D9:
                case Key.NumPad9:
                    return 9;
            }
            return -1;
        }

    }
}
