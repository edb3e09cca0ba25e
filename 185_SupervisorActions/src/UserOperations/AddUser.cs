/*
 * Creates a cashier or supervisor account on the fiscal printer. fill puts the two translated type
 * names into the combo box for parameter 0, and _run maps the chosen name back to the printer's
 * numeric type before sending the username and password, so both methods must use the same
 * translated strings.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;

using JaltaNex;
using TalvaBex;
using ActionLib;
using ActionLib.Paramaters;
using ActionLib.Controls;

namespace SupervisorActions.UserOperations
{
    class AddUser : NonDisplayableCommand
    {
        string userType = "";
        private const int userTypeIndex = 0;
        public override int _run(List<ParameterInfo> actionParams)
        {
            userType = GetValueByID(userTypeIndex, actionParams);
            int _userType = getUserTypeId(userType);
            string username = GetValueByID(1, actionParams);
            string passwd = GetValueByID(2, actionParams);
            string passwdretry = GetValueByID(3, actionParams);
            // Parameter 2 is the password and parameter 3 its repetition; a mismatch returns -1
            // before the printer is opened.
            if (passwd != passwdretry)
            {
                return -1;
            }
            int res;
            // If the printer cannot be opened, the code it reported through res is returned
            // unchanged.
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuAddUser(_userType, username, passwd);
            }
            return res;
        }

        /// <summary>
        /// Compares the text exactly and case-sensitively against the translated names: cashier
        /// gives 1, supervisor gives 2, and any other text throws.
        /// </summary>
        private int getUserTypeId(string userType)
        {
            if (string.Compare(userType, StringGenerator.translateString(StringContainer.CASHIER)) == 0)
                return 1;
            else if (string.Compare(userType, StringGenerator.translateString(StringContainer.SUPERVISOR)) == 0)
                return 2;
            else
                throw new Exception("User type was not valid");
        }
        public override void fill(List<ParamaterBase> paramaters)
        {
            foreach (ParamaterBase param in paramaters)
            {
                if (param.ID == userTypeIndex)
                {
                    IParamComboBox comboParam = param as IParamComboBox;

                    comboParam.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> finiteValues = new List<string>();
                    finiteValues.Add(StringGenerator.translateString(StringContainer.CASHIER));
                    finiteValues.Add(StringGenerator.translateString(StringContainer.SUPERVISOR));
                    comboParam.setItemSource(finiteValues, true);
                }
            }
        }
    }
}
