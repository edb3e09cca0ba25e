/*
 * Wraps a ComboBoxBase as a parameter control. The parameter value is the selected item's text, or
 * null when nothing is selected. Options come either from a list of strings, with an optional
 * translated prompt, or from fillRanged, which lists a range of integers as text. Index-based
 * selection ignores indexes outside the item list, and setValue looks up the index of a given text
 * first. A click handed to onClick raises the inherited IParamClick when it is not null.
 */
using ActionLib.Controls;

using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ActionLib.Paramaters
{
    public class IParamComboBox : ParamaterBase, IControlClickable
    {

        public ComboBoxBase comboBoxBase;
        public IParamComboBox():base()
        {
            comboBoxBase = new ComboBoxBase(this);
        }

        public override Control getControl()
        {
            return comboBoxBase;
        }

        public override string getValue()
        {
            if (comboBoxBase.isSelected())
                return comboBoxBase.cmbContents.Items[comboBoxBase.cmbContents.SelectedIndex].ToString();
            else
                return null;
        }

        protected override void focus()
        {
            comboBoxBase.cmbContents.Focus();
        }

        public void fillRanged(int start,int end)
        {
            List<string> list = new List<string>();
            // Both ends are included: start 3 and end 5 give "3", "4", "5". An end below the start
            // gives an empty list.
            for(int i = start; i< end + 1; i++)
            {
                list.Add(i.ToString());
            }
            comboBoxBase.cmbContents.ItemsSource = list;
        }

        public int getSelectedIndex()
        {
            return comboBoxBase.cmbContents.SelectedIndex;
        }

        public void onClick()
        {
            if (this.IParamClick != null)
                this.IParamClick(this);
        }

        public void setItemSource(List<string> options,bool isSetDefaultText=true)
        {
            comboBoxBase.cmbContents.ItemsSource = options;
            // The prompt goes to the separate tbContents text, not into the option list.
            if(isSetDefaultText)
                setDefaultText(StringGenerator.translateString("#select"));
        }

        public void setDefaultText(string text)
        {
            comboBoxBase.tbContents.Text = text;
        }

        public void setSelectedIndex(int i)
        {
            if(i>=0 && i<comboBoxBase.cmbContents.Items.Count)
                comboBoxBase.cmbContents.SelectedIndex = i;
        }

        public void reset()
        {
            // ItemsSource is cleared first, because WPF does not allow changing Items while an
            // ItemsSource is in use.
            comboBoxBase.cmbContents.ItemsSource = null;
            comboBoxBase.cmbContents.Items.Clear();
            comboBoxBase.cmbContents.SelectedIndex = -1;
        }

        /// <summary>
        /// Selects the option whose text is the value (as getValue gives it back); an unknown value
        /// keeps the current selection.
        /// </summary>
        public override void setValue(string value)
        {
            // IndexOf gives -1 for no match, and the range check in setSelectedIndex then drops
            // it.
            setSelectedIndex(comboBoxBase.cmbContents.Items.IndexOf(value));
        }
    }
}
