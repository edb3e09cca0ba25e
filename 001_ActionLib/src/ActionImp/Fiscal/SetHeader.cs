using System;
using System.Collections.Generic;
using System.Linq;
using JaltaNex.Action;
using System.Windows.Controls;
using ActionLib.Paramaters;
using System.ComponentModel;

namespace ActionLib.ActionImp.Fiscal
{
    public class SetHeader : NonDisplayableCommand
    {
        /// <summary>
        /// All 16 header slots are written on each save, so stale lines are cleared.
        /// </summary>
        public const int MAX_HEADER_LINES = 16;

        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            // Lines are separated by "~~~~". Empty lines are removed, so the remaining lines shift
            // up.
            string[] headerLines = actionParams[0].Value.Split(new string[] { "~~~~" }, StringSplitOptions.RemoveEmptyEntries);
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                for(int i = 0; i < MAX_HEADER_LINES; i++)
                {
                    if(i < headerLines.Length)
                    {
                        result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetReceiptHeader(i, headerLines[i]);
                    }
                    else
                    {
                        result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetReceiptHeader(i, "");
                    }
                    // Writing stops at the first failing slot, and its code is returned. Earlier
                    // slots are already changed.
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
                BackgroundWorker w = new BackgroundWorker();

                w.DoWork += new DoWorkEventHandler(
                    delegate(object o, DoWorkEventArgs a)
                    {
                        for (int i = 0; i < MAX_HEADER_LINES; i++)
                        {
                            String line;
                            // Slots are read in order until the first failure. mResult keeps that
                            // failure and it is checked on completion.
                            mResult = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetReceiptHeader(i, out line);
                            if (mResult == SUCCESS)
                            {
                                list.Add(line);
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Trailing blank slots are trimmed, so the editor shows only the lines
                        // actually used.
                        list = removeNullOrEmpty(list);
                        
                    }
                );

                                
                w.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    delegate(object o, RunWorkerCompletedEventArgs a)
                    {
                        // Runs on the UI thread. The wait view is hidden before any early return.
                        ProgressView.hideWait();
                        if (mResult != SUCCESS)
                            return;

                        IParamHeaderSetter param = parameters[0] as IParamHeaderSetter;
                        if (param == null) return;
                        param.HEADER_LINE_COUNT = MAX_HEADER_LINES;
                        
                        param.setData(list);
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
            // Only trailing null or empty entries are removed. Blanks in the middle stay in place.
            if (String.IsNullOrEmpty(list[list.Count - 1])) 
            {
                list.RemoveAt(list.Count - 1);
                return removeNullOrEmpty(list);
            }
            else return list;
        }
    }
}
