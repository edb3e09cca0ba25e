/*
 * Reads event log records from the fiscal printer over a range of days and log indexes, then shows
 * them in one data list. _run checks the day range, builds the title and calls getEventLogReport,
 * which opens the printer and fetches pages of up to 32 records while existLog moves the day and
 * index cursors forward. Each fetched page is kept in reportList. _getDisplayable later flattens
 * every page's logs into rows, so it depends on _run having filled reportList first.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ActionLib;
using ActionLib.DataListControls;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.EventLog
{
    class ShowEventLogReport : DisplayableCommand
    {
        List<TalvaBex.EventLogReport> reportList;
        TalvaBex.EventLogReport report;
        string title;

        public override Control _getDisplayable()
        {
            DataListViewModel eventLogDataList = new DataListViewModel(title, EventLogData.Instance.getHeaderNames(), EventLogData.Instance.getBindingColumnNames());
            foreach (var r in reportList)
            {
                foreach (var log in r.logs)
                {
                    eventLogDataList.addData(new EventLogData(log));
                }

            }
            eventLogDataList.setView();
            return eventLogDataList.getControl();
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int startDay = int.Parse(ActionBase.GetValueByID(0, actionParams));
            int endDay = int.Parse(ActionBase.GetValueByID(1, actionParams));
            int startIndex = int.Parse(ActionBase.GetValueByID(2, actionParams));
            int endIndex = int.Parse(ActionBase.GetValueByID(3, actionParams));


            // Rejects a range that runs backwards, or an end day above 255, with result 33 before
            // the printer is touched.
            if (endDay < startDay || endDay > 255)
            {
                return 33;
            }
            title = string.Format("{0}_{1};{2}-{3};{4}", StringGenerator.translateString("#EventLogReport"), startDay, startIndex, endDay, endIndex);

            return getEventLogReport(startDay, endDay, startIndex, endIndex);

        }

        private int getEventLogReport(int startDayIndex, int endDayIndex, int startLogIndex, int endLogIndex)
        {
            int currentDay = startDayIndex;
            int currentIndex = startLogIndex;
            // A page holds at most 32 records; only the end day gets a smaller count, which
            // existLog sets.
            int currentLogCount = 32;

            reportList = new List<TalvaBex.EventLogReport>();
            report = new TalvaBex.EventLogReport();
            int res;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {

                while (existLog(ref currentDay, ref currentIndex, ref currentLogCount, endDayIndex, endLogIndex))
                {
                    report = new TalvaBex.EventLogReport();
                    res = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetLogs(currentDay, currentIndex, currentLogCount, out report);

                    if (res != SUCCESS)
                    {
                        // Result 2816 is mapped to 0 and ends the loop, keeping the pages already
                        // collected.
                        if (res == 2816) { res = 0; }
                        break;
                    }

                    reportList.Add(report);
                }

            }
            return res;
        }


        private bool existLog(ref int currentDay, ref int currentIndex, ref int currentLogCount, int endDayIndex, int endLogIndex)
        {
            // Advances the index past the page just read; existLog sees that page through the
            // report field, and a null logs array leaves the index as it is.
            currentIndex = currentIndex + ((this.report.logs != null) ? report.logs.Length : 0);

            if ((this.report.logs != null && this.report.logs.Length < 32) || currentIndex > 4096)
            {
                currentDay++;
                currentIndex = 0;
            }

            if (currentDay > endDayIndex) return false;

            if (currentDay == endDayIndex)
            {
                // Trims the last page so it stops at endLogIndex. Example with start 0 and end 40
                // on one day: the first page asks for 32 records, then index 32 gives 40-32+1 = 9,
                // then index 41 after a short page moves to the next day and stops.
                currentLogCount = (currentIndex + 32) > endLogIndex ? endLogIndex - currentIndex + 1 : 32;
                if (currentLogCount <= 0) return false;
            }

            return true;

        }

        public override void fill(List<ParamaterBase> paramaters)
        {

        }
    }


}
