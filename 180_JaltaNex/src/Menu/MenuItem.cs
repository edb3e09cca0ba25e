/*
 * Holds one menu entry read from XML, with its title, attribute values, nested child menu and list
 * of action ids. A click marks the item as its parent menu's focused entry and then passes the
 * item to the listener, if one is set. getLevelString builds a dotted position string by recursing
 * up through each parent menu's Root item.
 */
using JaltaNex.Interaction;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JaltaNex.Menu
{
    public class MenuItem : IClickableMenuItem, IClickable
    {
        [XmlIgnore]
        public IInteractionListener listener { get; set; }
        [XmlAttribute("menuitemid")]
        public int MenuItemID { get; set; }
        [XmlAttribute("actionid")]
        public string IconName { get; set; }
        [XmlAttribute("title")]
        public string Title { get; set; }
        /// <summary>
        /// Not read from XML; must be assigned elsewhere before getLevelString gives a useful
        /// result.
        /// </summary>
        [XmlIgnore]
        public int Level { get; set; }

        /// <summary>
        /// Filled only when the item contains a nested menu element; HasChild tests this.
        /// </summary>
        [XmlElement("menu")]
        public Menu childs = null;
        [XmlArrayItem("actionid")]
        [XmlArray("actions")]
        public List<int> menuItemActions = new List<int>();
        public bool HasChild
        {
            get
            {
                return childs != null;
            }
        }
        public void onClick(object o)
        {
            // Parent must be set before a click, or this line throws.
            this.Parent.Focused = this;
            if (listener != null)
                listener.onClick(this);
        }
        public bool HasParent
        {
            get
            {
                return Parent != null;
            }
        }
        public Menu Parent { get; set; }
        public string getLevelString()
        {
            // Example: Level 2 under a menu whose Root item gives "1" produces "1.2". A menu
            // without a Root stops the recursion.
            string currentLevel = this.Level.ToString();
            if (this.HasParent)
            {
                if (Parent.Root != null)
                    currentLevel = Parent.Root.getLevelString() + "." + currentLevel;
            }

            return currentLevel;
        }
    }
}
