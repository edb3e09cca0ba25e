/*
 * Logs a user into the fiscal printer with the username from parameter 0 and the password from
 * parameter 1, and records the name in FiscalPrinterManager.LoginedUserName, which DeleteUser
 * compares against. run stores its outcome in Result, and getErrorCode turns that stored code into
 * a translated message.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Controls;

namespace SupervisorActions.General
{
    public class LoginRequest : ActionBase
    {
        public string key = "0";
        /// <summary>
        /// Backing field for Result; run declares a local of the same name, so only the Result
        /// setter writes this field.
        /// </summary>
        int res;

        public int Result
        {
            get { return res; }
            set { res = value; }
        }

        public override int run(List<ParameterInfo> actionParams)
        {
            string username = GetValueByID(0, actionParams);
            string passwd = GetValueByID(1, actionParams); 
            int res;
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                Result  = FiscalPrinterManager.Instance.FiscalPrinter.fcuLogin(2, "", username, passwd);
                // The name is recorded whatever code fcuLogin returns.
                FiscalPrinterManager.LoginedUserName = username;
            }
            else
            {
                Result = res;
            }
            return Result;
        }

        public override string getErrorCode()
        {
            string msg;
            FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(Result, out msg);
            // The translation key is the text between the first and second colons of the printer's
            // message.
            string code = msg.Split(new char[] { ':' })[1];
            msg = StringGenerator.translateString(code);
            return msg;
        }

        public override bool IsResultDisplayable
        {
            get { return true; }
        }

        public override Control getResultDisplayable()
        {
            List<DataElement> elemList = new List<DataElement>();
            // The displayed value is the key field, which starts as "0".
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.KEY), key));
            return new DataDisplayer(elemList);
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            
        }


        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {
           
        }
    }
}
