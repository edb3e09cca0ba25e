/*
 * Exposes a TimePickerBase as a parameter, forwards its clicks to IParamClick, and returns the
 * chosen time as four digits.
 */
using System;
using ActionLib.Controls;
using JaltaNex.Action;
using System.Windows.Controls;

namespace ActionLib.Paramaters
{
    public class IParamTimePicker : ParamaterBase, IControlClickable
    {
        private TimePickerBase timePickerBase;
        public IParamTimePicker()
        {
            // The picker gets this object so it can call onClick back.
            timePickerBase = new TimePickerBase(this);
            
        }

        public void onClick()
        {
            if (IParamClick != null)
                IParamClick(this);
        }

        public override Control getControl()
        {
            return timePickerBase;
        }

        public override string getValue()
        {
            // Expects a time to be chosen, since the nullable Value is read directly.
            DateTime d = timePickerBase.TimeText.Value.Value;
            // The 24-hour format gives "1405" for 2:05 PM.
            return d.ToString("HHmm");
        }

        protected override void focus()
        {
            timePickerBase.TimeText.Focus();
        }

        public override void setValue(string value)
        {
            throw new NotSupportedException();
        }
    }
}
