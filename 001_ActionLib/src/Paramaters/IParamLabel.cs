/*
 * Wraps a Label control as a parameter, reading and writing its text and focusing the inner text
 * element.
 */
using System.Windows.Controls;

using JaltaNex.Action;
using ActionLib.Controls;

namespace ActionLib.Paramaters
{
    public class IParamLabel : ParamaterBase
    {
        private Controls.Label label;
        public IParamLabel()
        {
            label = new Controls.Label();
        }

        protected override void focus()
        {
            // Focus goes to the inner text element instead of the wrapper control.
            label.txtLabel.Focus();
        }

        public override Control getControl()
        {
            return label;
        }

        public override string getValue()
        {
            return label.getText();
        }

        public override void setValue(string value)
        {
            label.setText(value);
        }
    }
}
