/*
 * Exposes a DatePickerBase as a parameter and forwards its clicks to IParamClick.
 */
using ActionLib.Controls;
using System.Windows.Controls;
using JaltaNex.Action;

namespace ActionLib.Paramaters
{
    public class IParamDatePicker : ParamaterBase, IControlClickable
    {
        private DatePickerBase datePickerBase;

        public IParamDatePicker()
        {
            // The picker gets this object so it can call onClick back.
            datePickerBase = new DatePickerBase(this);
        }

        public void onClick()
        {
            if (IParamClick != null)
                IParamClick(this);
        }

        public override Control getControl()
        {
            return datePickerBase;
        }

        public override string getValue()
        {
            // Returns the picker's text as shown, without parsing it.
            return datePickerBase.dpContent.Text;
        }

        protected override void focus()
        {
            datePickerBase.dpContent.Focus();
        }

        public override void setValue(string value)
        {
            // Values cannot be written through this parameter.
            return;
        }
    }
}
