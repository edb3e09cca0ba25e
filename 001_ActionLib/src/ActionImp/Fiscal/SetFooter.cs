using System;
using System.Collections.Generic;
using System.Linq;
using JaltaNex.Action;
using System.Windows.Controls;
using ActionLib.Paramaters;
using System.ComponentModel;

namespace ActionLib.ActionImp.Fiscal
{
    class SetFooter : NonDisplayableCommand
    {
        /// <summary>
        /// The footer always gets all 8 slots written, so old lines past the new text are cleared.
        /// </summary>
        public const int MAX_LINES = 8;
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            // The string is split on the character '~', not on "~~~~". Empty pieces are dropped,
            // so blank lines are lost and later lines move up.
            string[] lines = actionParams[0].Value.Split("~~~~".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                for (int i = 0; i < MAX_LINES; i++)
                {
                    if (i < lines.Length)
                    {
                        result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetFooter(i, lines[i]);
                    }
                    else
                    {
                        result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetFooter(i, "");
                    }
                    // Writing stops at the first failed line, and that code is returned. Earlier
                    // lines are already written.
                    if (result != SUCCESS)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            int result;

            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                List<String> list = new List<String>();
                int mResult = SUCCESS;
                int _seri = 0;
                BackgroundWorker w = new BackgroundWorker();

                // Starts from 7 blank lines. No DoWork is attached, so nothing is read from the
                // printer.
                for (int i = 1; i < MAX_LINES; i++)
                    list.Add("");

                w.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    delegate(object o, RunWorkerCompletedEventArgs a)
                    {
                        // The exception is thrown on the UI thread before hideWait, so the wait
                        // view stays shown.
                        if (mResult != SUCCESS)
                            throw new Exception("Cannot read recipt footer from printer");

                        IParamHeaderSetter param = parameters[0] as IParamHeaderSetter;
                        if (param == null) return;

                        param.HEADER_LINE_COUNT = MAX_LINES;

                        param.setData(list);

                        ProgressView.hideWait();
                    }
                );

                ProgressView.showWait();

                w.RunWorkerAsync();
            }
            
        }

        /// <summary>
        /// If at the end of list there  is one or more then one empty string
        /// cutter is cuts printing list from start to non empty element 
        /// So all empty elements at the end will be removed, 
        /// if at list begin there will be empty strings it does not part 
        /// for removing. I want to limit using this function only working 
        /// with lists consisting from strings in begin and empty strings in end
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<String> removeNullOrEmpty(List<String> list)
        {
            if (list == null) return list;
            if (list.Count == 0) return list;
            // Strips only trailing null or empty entries, for example ["a","","b","",""] becomes
            // ["a","","b"].
            if (String.IsNullOrEmpty(list[list.Count - 1])) 
            {
                list.RemoveAt(list.Count - 1);
                return removeNullOrEmpty(list);
            }
            else return list;
        }
    }
}
