/*
 * Edits the primary and secondary server addresses and ports stored in the fiscal printer. fill
 * reads the current values once and writes them into text boxes with IDs 0 to 3, turning the
 * twelve-digit addresses into dotted form. _run reads the same four IDs back, pads each address
 * into the twelve-digit form and sends them with fcuSetTSMInfo. IsReadParams is shared by both
 * methods, so fill reads the printer again only after a _run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex.Action;
using JaltaNex;

namespace GALDANEXActions.ParamaterOperations
{
    class SetConnParam : NonDisplayableCommand
    {
        private string strPrimaryIP;
        private string strPrimaryPort;
        private string strSecondaryIP;
        private string strSecondaryPort;
        /// <summary>
        /// Set once fill has copied printer values into the boxes; cleared by _run so the next fill
        /// shows what was just written.
        /// </summary>
        private bool IsReadParams = false;
        public override int _run(List<ParameterInfo> actionParams)
        {
            string PIP = ActionBase.GetValueByID(0, actionParams);
            PIP = convertIp(PIP);
            string PPORT = ActionBase.GetValueByID(1, actionParams);

            string SIP = ActionBase.GetValueByID(2, actionParams);
            SIP = convertIp(SIP);
            string SPORT = ActionBase.GetValueByID(3, actionParams);

            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetTSMInfo(PIP, PPORT, SIP, SPORT);
            }

            // Cleared even when the write failed, so the next fill always rereads the printer.
            IsReadParams = false;
            return result;
        }

        /// <summary>
        /// Pads each dot-separated part to three digits without cutting longer parts; an empty
        /// value becomes "000".
        /// </summary>
        private string convertIp(string value)
        {
            string converted_val = "";
            string[] splitted_val = value.Split(new char[] { '.' });
            for (int index = 0; index < splitted_val.Length; index++)
                converted_val += splitted_val[index].PadLeft(3, '0');

            return converted_val;
        }
        private string reverseIP(string value)
        {
            string reversed_val = "";
            int[] splitted_val = new int[4];

            for(int index =0; index < splitted_val.Length;index++)
            {
                splitted_val[index] = Int32.Parse(value.Substring(index * 3, 3));
                reversed_val = reversed_val + splitted_val[index];
                reversed_val = reversed_val + (splitted_val.Length > (index + 1) ? "." : "");
            }
            return reversed_val;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            if (!IsReadParams)
            {                
                int result;
                if (FiscalPrinterManager.Instance.openPrinTer(out result))
                {
                    result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetTSMInfo(out strPrimaryIP,
                        out strPrimaryPort, out strSecondaryIP, out strSecondaryPort);
                }
                // A failed open or read leaves IsReadParams false, so the next fill tries again,
                // and the boxes keep their current text.
                if (result != SUCCESS)
                    return;
                foreach (ParamaterBase param in parameters)
                {
                    IParamTxtBox param_txt = param as IParamTxtBox;

                    // IDs follow the order in which _run reads them, and any other ID is left
                    // untouched. Ports are shown as received, with their leading zeros.
                    switch (param.ID)
                    {
                        case 0: { param_txt.setText(reverseIP(strPrimaryIP));  break; }
                        case 1: { param_txt.setText(strPrimaryPort);           break; }
                        case 2: { param_txt.setText(reverseIP(strSecondaryIP)); break; }
                        case 3: { param_txt.setText(strSecondaryPort);          break; }
                    }
                }
                IsReadParams = true; 
            }
        }
    }
}
