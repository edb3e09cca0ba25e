/*
 * Shows a list of selection buttons and reports the value the control currently holds as selected.
 * Each option is registered with this object as its click target, so onClick raises IParamClick.
 */
using System.Collections.Generic;
using ActionLib.Controls;
using JaltaNex.Action;
using JaltaNex.Interaction;
using System.Windows.Controls;

namespace ActionLib.Paramaters
{
    public class IParamSelectionButtonList : ParamaterBase, IClickableSelectionItem
    {
        private SelectionControl selectionListControl;

        /// <summary>
        /// One button: the title shown on it and the integer it selects.
        /// </summary>
        public struct Selection
        {
            public string title;
            public int value;
        }

        public IParamSelectionButtonList()
            : base()
        {
            selectionListControl = new SelectionControl();
        }

        public override Control getControl()
        {
            return selectionListControl;
        }

        public override string getValue()
        {
            // The selected integer, as text.
            return value.ToString();
        }

        protected override void focus()
        {
        }

        public override void setValue(string value)
        {
        }

        /// <summary>
        /// Read from the control each time; the setter discards what is assigned.
        /// </summary>
        public int value
        {
            get { return selectionListControl.value; }
            set { }
        }

        public void onClick(object o)
        {
            if (IParamClick != null)
                IParamClick(this);
        }

        public void setItemSource(List<Selection> options)
        {
            // Options are appended, so calling this again adds to the existing buttons.
            foreach (Selection s in options)
                selectionListControl.addNewSelectionItem(s.title, s.value, this);
        }
    }
}
