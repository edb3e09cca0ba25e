/*
 * Uploads a chosen package file to the fiscal printer and shows its fiscal version before and
 * after. _run opens the printer, records the current fiscal version, starts the update and, if it
 * succeeds, waits a minute and reads the version again. The results are stored in fields, so
 * _getDisplayable must run after _run to show them. Each version appears as text or as a hex error
 * code.
 */
using System;
using System.Collections.Generic;
using ActionLib;
using ActionLib.Paramaters;
using System.Windows.Controls;
using JaltaNex;
using System.Windows;
using ActionLib.Validators;
using ActionLib.Controls;

namespace GALDANEXActions.SoftwareUpdate
{
    public class UploadPackage : DisplayableCommand
    {
        /// <summary>
        /// Wait in milliseconds (one minute) between a successful update and the second version
        /// read.
        /// </summary>
        private const int FISCAL_UPDATE_PHASE_MAX_TIME = 60000;

        private string oldVerFiscal;
        private string newVerFiscal;
        private int oldRes;
        private int newRes;
        
        public override int _run(List<JaltaNex.Action.ParameterInfo> actionParams)
        {
            int result;
            string ffuPath = JaltaNex.Action.ActionBase.GetValueByID(0, actionParams);
            string ffuFilePath = ffuPath;

            // If the printer does not open, the code set by openPrinTer is returned and no
            // versions are read.
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                string appVersion;
                string bootVersion;

                // Only the fiscal version is kept. The app and boot versions are discarded.
                oldRes = FiscalPrinterManager.Instance.FiscalPrinter.fcuAppVersions(out oldVerFiscal, out appVersion, out bootVersion);
                
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSmartSoftwareUpdate(ffuFilePath);

                if (result == SUCCESS)
                {
                    System.Threading.Thread.Sleep(FISCAL_UPDATE_PHASE_MAX_TIME);
                    string newAppVersion;
                    string newBootVersion;

                    // After a failed update, newRes and newVerFiscal keep their values from before
                    // this run.
                    newRes = FiscalPrinterManager.Instance.FiscalPrinter.fcuAppVersions(out newVerFiscal, out newAppVersion, out newBootVersion);
                }
            }
            return result;
        }

        public override void fill(List<JaltaNex.Action.ParamaterBase> paramaters)
        {
            IParamFileChooser fcParam = paramaters[0] as IParamFileChooser;
            // Parameter 0 must be an IParamFileChooser. Only .gz packages can be chosen.
            fcParam.setExtension(".gz");
        }

        public override System.Windows.Controls.Control _getDisplayable()
        {
            List<DataElement> list = new List<DataElement>();

            list.Add(getDataElement(oldRes, oldVerFiscal, StringContainer.OLD_FISCAL_VERSION));
            list.Add(getDataElement(newRes,newVerFiscal, StringContainer.NEW_FISCAL_VERSION));

            return new DataDisplayer(list);
        }

        private DataElement getDataElement(int res,string data, string title)
        {
            // A failed read shows its code in hex, so res 255 becomes ": ff" after the translated
            // error text.
            return res == SUCCESS ? new DataElement(StringGenerator.translateString(title), data) :
                new DataElement(StringGenerator.translateString(title), StringGenerator.translateString("#error") + ": " + 
                    Convert.ToString(res,16), ActionLib.Controls.DISPLAY_STYLES.Error);
        }
    }
}
