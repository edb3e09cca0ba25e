/*
 * Exposes a TextBoxWithKeyboard as a parameter, with a settable title and focus on its inner text
 * box.
 */
using ActionLib.Controls;
using System.Windows.Controls;
using JaltaNex.Action;

namespace ActionLib.Paramaters
{
    public class IParamTextBoxWithKeyboard : ParamaterBase
    {
        private TextBoxWithKeyboard textBoxWithKeyboard;
        public IParamTextBoxWithKeyboard()
        {
            textBoxWithKeyboard = new TextBoxWithKeyboard();
        }

        protected override void focus()
        {
            textBoxWithKeyboard.txtText.Focus();
        }

        public override Control getControl()
        {
            return textBoxWithKeyboard;
        }

        public override string getValue()
        {
            return textBoxWithKeyboard.getText();
        }

        public override void setValue(string value)
        {
            // A null value leaves the text unchanged.
            if(value != null)
                textBoxWithKeyboard.setvalue(value);
        }

        /// <summary>
        /// Passes the title straight through to the control.
        /// </summary>
        public void setTitle(string title)
        {
            textBoxWithKeyboard.setTitle(title);
        }
    }
}
