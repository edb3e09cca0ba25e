using System;
using System.Collections.Generic;
using ActionLib;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.DateTime
{
    class SetDateTime : ActionBase
    {
        public int Result
        {
            get;
            set;
        }

        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// parses the parameter set to the method that creates date time string that is compatible with fiscal printer's function
        /// </summary>
        /// <param name="actionParams">list of parameter info(consists of the parameter value set by user</param>
        public override int run(List<ParameterInfo> actionParams)
        {

            string date;
            string time;
            string dateTimeStr;

            // With fewer than two parameters the register clock is set from this PC: today's date
            // and the time one minute ahead, with seconds at 00.
            if (actionParams.Count < 2)
            {
                date = System.DateTime.Now.ToString("yyyyMMdd");
                time = System.DateTime.Now.AddMinutes(1).ToString("HHmm");
                // "HHmm" is padded to six digits, e.g. "1500" becomes "150000", giving the
                // 14-character yyyyMMddHHmmss form.
                dateTimeStr = date + time.PadRight(6, '0');
            }
            else
            {
                date = ActionBase.GetValueByID(0, actionParams);
                time = ActionBase.GetValueByID(1, actionParams);
                dateTimeStr = getDateTimeStr(date, time);
            }


            int res;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetTime(dateTimeStr);
                // Result is set on both paths, so getErrorCode reports either the open failure or
                // the set-time result.
                this.Result = res;
                return res;
            }
            else
            {
                this.Result = res;
                return res;
            }
        }

        /// <summary>
        /// yyyyMMddHHmmss
        /// </summary>
        /// <param name="time">HHmm or HHmmss</param>
        /// <param name="date">date string</param>
        private string getDateTimeStr(string date, string time)
        {
            // Convert.ToDateTime uses the current culture to read the date. A four-digit time gets
            // "00" seconds, e.g. "0930" becomes "093000"; six digits stay as they are and longer
            // text is not cut.
            return Convert.ToDateTime(date).ToString("yyyyMMdd") + time.PadRight(6, '0');

        }

        /// <summary>
        /// Gets the error code associated with the action's execution result
        /// </summary>
        public override string getErrorCode()
        {
            string errorCode;

            FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(this.Result, out errorCode);
            // Keeps the text after the first colon as the translation key; text without a colon
            // throws here.
            errorCode = errorCode.Split(':')[1];
            errorCode = StringGenerator.translateString(errorCode);

            return errorCode;

        }

        /// <summary>
        /// says wether the action's execution result is displayable
        /// </summary>
        public override bool IsResultDisplayable
        {
            get
            {
                return false;
            }
        }

        public override System.Windows.Controls.Control getResultDisplayable()
        {
            return null;
        }

        /// <summary>
        /// specifies attributes of each paramter to be displayed by the UI for input
        /// </summary>
        /// <param name="parameters">paramter(s) of the action</param>
        public override void fill(List<ParamaterBase> parameters)
        {

        }

        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {

        }

    }
}
