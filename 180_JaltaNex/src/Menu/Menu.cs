/*
 * Holds a menu tree loaded from XML, in which each item may own a child Menu. After
 * deserialization, setRelations walks the tree: it sets each item's Parent and a 1-based Level,
 * points every child menu's Root back at the item that owns it, and focuses each menu's first
 * item. setListener pushes one listener down to every item at every depth. In this file, Parent,
 * Level and child Root links are set only by setRelations, so getMostTop and FocusedIndex depend
 * on it having run.
 */
using JaltaNex.Interaction;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JaltaNex.Menu
{
    [XmlType("menu")]
    public class Menu
    {
        [XmlAttribute("id")]
        public string id { get; set; }

        [XmlElement("menuitem")]
        public List<MenuItem> menuList = new List<MenuItem>();

        /// <summary>
        /// The item whose child list this menu is; it stays null for the top menu, which ends the
        /// climb in getMostTop.
        /// </summary>
        private MenuItem _root;

        [XmlIgnore]
        public MenuItem Root
        {
            get { return _root; }
            set { _root = value; }
        }


        private MenuItem _focused;


        internal void setListener(IInteractionListener listener)
        {
            foreach(MenuItem mi in this.menuList)
            {
                if (mi.HasChild)
                {
                    mi.childs.setListener(listener);
                }

                mi.listener = listener;
            }
        }

        internal void setRelations()
        {
            for(int i = 0; i<menuList.Count; i++)
            {
                MenuItem mi = menuList[i];
                mi.Parent = this;
                // Level is the item's position plus one, so the third item gets Level 3 and
                // FocusedIndex later returns 2.
                mi.Level = (i + 1);
                if (mi.HasChild)
                {
                    mi.childs.setRelations();
                    mi.childs.Root = mi;
                }
            }

            // An empty menu leaves Focused untouched.
            if(menuList.Count > 0)
                this.Focused = menuList[0];
        }

        internal static Menu getMostTop(Menu menu)
        {
            MenuItem t = menu.Root;

            // Each pass moves from the current menu to the Parent of its owning item, and the loop
            // stops at the first menu with no Root.
            while(menu.Root != null)
            {
                t = menu.Root;
                menu = t.Parent;
            }

            return menu;
        }

        public MenuItem Focused
        {
            get { return _focused; }
            set { _focused = value; }
        }

        public int FocusedIndex
        {
            get
            {
                // A menu with no focused item reports index 0, the same as when its first item is
                // focused.
                if(this.Focused == null)
                    return 0; 
                else
                    return this.Focused.Level - 1;
            }
        }

        /// <summary>
        /// Searches depth-first: each item is checked before its children, so the first match in
        /// that order wins and a later item with the same id is never returned.
        /// </summary>
        public MenuItem getChildById(int id)
        {
            for(int i = 0; i<menuList.Count; i++)
            {
                if (menuList[i].MenuItemID == id)
                    return menuList[i];

                if (menuList[i].HasChild)
                {
                    MenuItem temp = menuList[i].childs.getChildById(id);
                    if (temp != null)
                        return temp;
                }
            }

            return null;
        }
    }
}
