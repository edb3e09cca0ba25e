/*
 * Exposes a MoneyTextBoxWithKeyboard as a parameter, with setters for its titles, limits, messages
 * and initial text.
 */
using ActionLib.Controls;
using System.Windows.Controls;
using JaltaNex.Action;

namespace ActionLib.Paramaters
{
    public class IParamMoneyTextBoxWithKeyboard : ParamaterBase
    {
        private MoneyTextBoxWithKeyboard moneyTextBoxWithKeyboard;
        public IParamMoneyTextBoxWithKeyboard()
        {
            moneyTextBoxWithKeyboard = new MoneyTextBoxWithKeyboard();
        }

        protected override void focus()
        {
           // Focus goes to the inner txtPoint box.
           moneyTextBoxWithKeyboard.txtPoint.Focus();
        }

        public override Control getControl()
        {
            return moneyTextBoxWithKeyboard;
        }
        public override string getValue()
        {
            return moneyTextBoxWithKeyboard.getText();
        }

        public override void setValue(string value)
        {
            // Values cannot be set through setValue; setText and setControlValues write the text
            // instead.
            return;
        }

        public void setText(string text)
        {
            moneyTextBoxWithKeyboard.setText(text);
        }

        public void setTitle(string title, string subTitle)
        {
            moneyTextBoxWithKeyboard.lblTitle.Content = title;
            moneyTextBoxWithKeyboard.lblSubTitle.Content = subTitle;
        }

        /// <summary>
        /// Limits and amount go straight into the control's fields, and initialValue replaces the
        /// box text directly.
        /// </summary>
        public void setControlValues(long min, long max, long amount, string initialValue)
        {
            moneyTextBoxWithKeyboard.min = min;
            moneyTextBoxWithKeyboard.max = max;
            moneyTextBoxWithKeyboard.amount = amount;
            moneyTextBoxWithKeyboard.txtPoint.Text = initialValue;
        }

        /// <summary>
        /// Stores the messages the control shows for the min, max and amount checks.
        /// </summary>
        public void setMsg(string minMsg, string maxMsg, string amountMsg)
        {
            moneyTextBoxWithKeyboard.minMsg = minMsg;
            moneyTextBoxWithKeyboard.maxMsg = maxMsg;
            moneyTextBoxWithKeyboard.amountMsg = amountMsg;
        }

        public void hideRow()
        {
            // Collapses the first grid row to zero height instead of removing it.
            moneyTextBoxWithKeyboard.moneyTextBoxGrid.RowDefinitions[0].Height = new System.Windows.GridLength(0);
        }
    }
}
