/*
 * Sends a service mode request with the authorization code from parameter 0 and shows the key the
 * printer returns. run stores the code in Result for getErrorCode and the key in a field that
 * getResultDisplayable reads, so display follows run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Controls;
using JaltaNex;
using JaltaNex.Action;



namespace GALDANEXActions.General
{
    class SMRequest : ActionBase
    {

        /// <summary>
        /// Starts as "0" and is replaced through the out argument of fcuServiceModeRequest; if the
        /// printer cannot be opened, it keeps its earlier value.
        /// </summary>
        public string key = "0";

        public int Result
        {
            get;
            set;
        }

        public override int run(List<JaltaNex.Action.ParameterInfo> actionParams)
        {
            string authCode = ActionBase.GetValueByID(0, actionParams);
            int res;
            if (!FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                Result = res;
                return Result;
            }

            Result = FiscalPrinterManager.Instance.FiscalPrinter.fcuServiceModeRequest(authCode, out this.key);
            return Result;

        }

        public override string getErrorCode()
        {
            string errorCode;

            FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(this.Result, out errorCode);
            errorCode = errorCode.Split(':')[1];
            errorCode = StringGenerator.translateString(errorCode);

            return errorCode;

        }

        public override bool IsResultDisplayable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Shows the key whatever Result holds, so after a failed open it shows the previous or
        /// default key.
        /// </summary>
        public override System.Windows.Controls.Control getResultDisplayable()
        {

            List<DataElement> list = new List<DataElement>();

            list.Add(new DataElement(StringGenerator.translateString(StringContainer.KEY), this.key));
            DataDisplayer displayerView = new DataDisplayer(list);


            return displayerView;


        }

        public override void fill(List<ParamaterBase> parameters)
        {

        }

        public override void onDependentActionExecuted(ActionBase action, bool isSuccess) { }
    }

}
