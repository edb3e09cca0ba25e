/*
 * Clears the device event log, but only when the fiscal application version starts with 1.9. If
 * the version differs or the version query fails, no reset is sent and the code from opening the
 * printer is returned.
 */
using ActionLib;
using TalvaBex;
using JaltaNex.Action;
using System.Collections.Generic;
namespace GALDANEXActions.EventLog
{
    public class DeleteEventLog : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int errorCode = -1;
            AppVersion version;
            bool doCompatible = false;
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                // The query's result goes into err, so a failed version query does not overwrite
                // the open result returned below.
                int err = FiscalPrinterManager.Instance.FiscalPrinter.fcuAppVersions2(out version);

                if (err == (int)ERROR.ERROR_SUCCESS)
                {
                    if (version.fiscalAppVersion.StartsWith("1.9")) doCompatible = true;
                }

                if (doCompatible) errorCode = FiscalPrinterManager.Instance.FiscalPrinter.fcuResetMemory(4); //Resets event log
            }
            return errorCode;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
        }
    }
}
