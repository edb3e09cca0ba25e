/*
 * Pairs a combo box and a text box as one parameter control and encodes both into a single value:
 * the selected option's text, the delimiter, then the typed text. For example, option "A" with
 * text "12" gives "A:12", and no selection with text "12" gives ":12". setValue and setText change
 * only the text side. The combo is driven through its option lists and setComboSelectedIndex.
 * Focus goes to the text box.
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
    public class IParamComboWithTextBox : ParamaterBase,IControlClickable
    {
        public const int COMBO_WIDTH = 75;
        public const int TXT_WIDTH = 125;
        /// <summary>
        /// A mutable static, so changing it alters the value format of every instance.
        /// </summary>
        public static char DELIMETER_CHAR = ':';
        private ComboWithTextBox cmbWithTextBox;

        public IParamComboWithTextBox():base()
        {
            cmbWithTextBox = new ComboWithTextBox(this,
                COMBO_WIDTH,TXT_WIDTH);
            cmbWithTextBox.CmbBoxBase.cmbContents.FontSize = 12;
           
        }

        public override Control getControl()
        {
            return cmbWithTextBox;
        }

        public override string getValue()
        {
            string output = "";
            if (cmbWithTextBox.CmbBoxBase.isSelected())
                output += cmbWithTextBox.CmbBoxBase.cmbContents.Items[
                    cmbWithTextBox.CmbBoxBase.cmbContents.SelectedIndex].ToString();
            // The delimiter is added even when the option or the text is empty, so every value
            // holds at least one.
            output += DELIMETER_CHAR;
            output += cmbWithTextBox.TextBoxBase.Itextbox.getText();
            return output;
        }

        protected override void focus()
        {
            cmbWithTextBox.TextBoxBase.Itextbox.focus();
        }

        public void onClick()
        {

        }

        public void setComboOptions(List<string> values)
        {
            cmbWithTextBox.CmbBoxBase.cmbContents.ItemsSource = values;
        }

        public void setText(string text)
        {
            cmbWithTextBox.TextBoxBase.Itextbox.setText(text);
        }

        public void setComboValues(List<string> list)
        {
            cmbWithTextBox.CmbBoxBase.cmbContents.ItemsSource = list;
        }

        internal void setComboSelectedIndex(int index)
        {
            // Indexes outside the option list are ignored, which keeps the current selection.
            if(index >=0 && index<cmbWithTextBox.CmbBoxBase.cmbContents.Items.Count)
                cmbWithTextBox.CmbBoxBase.cmbContents.SelectedIndex = index;
        }

        /// <summary>
        /// A value typed on the virtual keyboard goes to the text field; null leaves it as it is.
        /// </summary>
        public override void setValue(string value)
        {
            if (value != null)
                setText(value);
        }
    }
}
