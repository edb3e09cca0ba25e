/*
 * Asks the fiscal unit for the Z report file whose number is given in parameter 0, passing a null
 * path. It returns the code from opening the printer or from the request.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;

namespace ActionLib.ActionImp.Reports {
    class ZReportXML : NonDisplayableCommand {
        public override int _run(List<ParameterInfo> actionParams) {
            string name = ActionBase.GetValueByID(0, actionParams);
            // Int32.Parse throws on non-numeric input before the printer is opened.
            int no = Int32.Parse(name);
            int result = 0;
            if (FiscalPrinterManager.Instance.openPrinTer(out result)) {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuZFile(no, null);
            }
            return result;
        }
        public override void fill(List<ParamaterBase> parameters) {
        }
    }
}
