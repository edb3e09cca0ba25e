/*
 * Reads the user table from the fiscal printer and shows it as a two-column list of names and
 * types. _run stores the raw string in usersString and _getDisplayable parses it later, so the
 * display depends on _run having filled it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JaltaNex.Action;

using JaltaNex;
using TalvaBex;
using ActionLib;
using ActionLib.Controls;
using System.Windows.Controls;

namespace SupervisorActions.UserOperations
{
    public class ListUsers : DisplayableCommand
    {
        string usersString = "";
        
        public override int _run(List<ParameterInfo> actionParams)
        {
            int res;
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetUsers(out usersString);
            }
            return res;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
           
        }

        public override Control _getDisplayable()
        {
            DISPLAY_STYLES[,] displayStyles = new DISPLAY_STYLES[13, 2];
            List<DataElement> elemList = new List<DataElement>();
            elemList.Add(new DataElement(StringGenerator.translateString("#username"), StringGenerator.translateString("#usertype"), DISPLAY_STYLES.HEADER));
            // The raw string is a run of fixed 13-character records: a 12-character name as
            // received, then one type character; for example "admin       2" gives the name "admin
            // " and type 2, shown as supervisor.
            var Result1 = Split(usersString, 13);
            displayStyles = new DISPLAY_STYLES[Result1.Count(), 2];
            foreach (string str in Result1)
            {
                DataElement element = new DataElement(str.Substring(0, 12), getUserTypeString(Convert.ToInt32(str.Substring(12))), DISPLAY_STYLES.DEFAULT);
                elemList.Add(element);
            }
            return new DataDisplayer(elemList);
        }

        private string getUserTypeString(int nType)
        {
            switch(nType)
            {
                case 1:
                    return StringGenerator.translateString(StringContainer.CASHIER);
                case 2:
                    return StringGenerator.translateString(StringContainer.SUPERVISOR);
                // Any other number, such as 0, is shown as unknown.
                default:
                    return StringGenerator.translateString(StringContainer.UNKNOWN);
            }
        }

        static IEnumerable<string> Split(string str, int chunkSize)
        {
            // Integer division drops a trailing piece shorter than chunkSize, and an empty string
            // yields no chunks.
            return Enumerable.Range(0, str.Length / chunkSize)
              .Select(i => str.Substring(i * chunkSize, chunkSize));
        }
    }
}
