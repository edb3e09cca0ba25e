/*
 * Wraps a CheckBoxList control as a parameter. setItemSource fills the list with text and integer
 * value pairs and binds the control to this object. Subclasses override getValue and rebuild the
 * list from their own data, while this base throws on reading and writing values as strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using ActionLib.Controls;
using JaltaNex.Action;

namespace ActionLib.Paramaters
{
    public class IParamCheckBoxList : ParamaterBase
    {
        /// <summary>
        /// Public so subclasses can replace the control; getControl returns whichever instance is
        /// current.
        /// </summary>
        public CheckBoxList checkBoxList;
        

        public IParamCheckBoxList()
        {
            checkBoxList = new CheckBoxList();
        }
        public override System.Windows.Controls.Control getControl()
        {
            return checkBoxList;
        }
        public void setItemSource(List<string> itemList, List<int> valueList)
        {
            // When the two lists differ in length, nothing changes and the old list stays.
            if (itemList.Count != valueList.Count)
                return;

            checkBoxList.TheList = new ObservableCollection<CheckBoxList.BoolStringClass>();
            for (int i = 0; i < itemList.Count; i++)
            {
                checkBoxList.TheList.Add(new CheckBoxList.BoolStringClass() { TheText = itemList[i], TheValue = valueList[i] });
            }
            // Binds the control to this parameter object.
            checkBoxList.DataContext = this;
        }

        public override string getValue()
        {
            throw new NotSupportedException();
        }
        protected override void focus()
        {
            return;
        }

        public override void setValue(string value)
        {
            throw new NotSupportedException();
        }
    }
}
