/*
 * Shows the fiscal printer's status flags. _run opens the printer and stores the status string
 * returned by fcuPrinterStatus. _getDisplayable first lists that raw string, then one row for each
 * of the first 13 characters. A '0' character selects column 0 of the text and style tables built
 * in the constructor, and any other character selects column 1. _run must therefore have stored a
 * string of at least 13 characters before _getDisplayable runs; the empty default would fail on
 * indexing.
 */
using System;
using System.Collections.Generic;
using JaltaNex;
using JaltaNex.Action;
using ActionLib.Controls;
using System.Windows.Controls;

namespace ActionLib.ActionImp.info
{    
    public class PrinterStatus : DisplayableCommand
    {
        /// <summary>
        /// Titles, Definitions and Styles share row order: row i describes character i of
        /// printerStatus.
        /// </summary>
        string printerStatus;
        string[] Titles;
        string[,] Definitions;
        DISPLAY_STYLES[,] Styles;

        public override Control _getDisplayable()
        {
            List<DataElement> DataList = new List<DataElement>();
            // The first row shows the unparsed status string at low importance.
            DataList.Add(new DataElement(StringGenerator.translateString(StringContainer.PRINTER_STATUS), printerStatus, DISPLAY_STYLES.LOW_IMPORTANCE));
            // The count of 13 matches the first dimension of the tables built in the constructor.
            for (int i = 0; i < 13; i++)
            {
                int val = getValFromIndex(printerStatus, i);
                DataElement elem = new DataElement(Titles[i], Definitions[i, val], Styles[i, val]);
                DataList.Add(elem);
            }
            return new DataDisplayer(DataList);
        }

        /// <summary>
        /// Returns SUCCESS (0) for '0' and 1 for anything else, and that value is used directly as
        /// the column index. For example, in "0100000000000", character 1 is '1', so the cover row
        /// shows definitions[1,1] with the ERROR style.
        /// </summary>
        private int getValFromIndex(string printerStatus, int cursor)
        {
            char value = printerStatus[cursor];
            if (value == '0')
                return SUCCESS;
            return (SUCCESS + 1);
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
           
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                // printerStatus is replaced only when the printer opens; otherwise it keeps its
                // previous value.
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuPrinterStatus(out printerStatus);
            }
            return result;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
           
        }
        
        public PrinterStatus()
        {
            printerStatus = "";
            Titles = new String[]{
                StringGenerator.translateString(StringContainer.DRAWER_STATE),
                StringGenerator.translateString(StringContainer.COVER_STATE),
                StringGenerator.translateString(StringContainer.SLIP_JAM_STATE),
                StringGenerator.translateString(StringContainer.KNIFE_STATE),
                StringGenerator.translateString(StringContainer.UNRECOVERABLE_ERROR),
                StringGenerator.translateString(StringContainer.TEMP_VOLT_ERROR),
                StringGenerator.translateString(StringContainer.PAPER_STATE_1),
                StringGenerator.translateString(StringContainer.PAPER_STATE_2),
                StringGenerator.translateString(StringContainer.PAPER_OUT_STATE),
                StringGenerator.translateString(StringContainer.RECEIPT_SLIP_SELECTED),
                StringGenerator.translateString(StringContainer.WAITING_FOR_SLIP),
                StringGenerator.translateString(StringContainer.SLIP_LEADING_EDGE_STATE),
                StringGenerator.translateString(StringContainer.SLIP_TRAILING_EDGE_STATE)};
            // Column 0 holds the text for '0' and column 1 the text for other characters. For the
            // drawer (row 0), '0' maps to the open text; for row 9, '0' maps to the slip paper
            // selected text.
            string[,] definitions = new string[13, 2];
            definitions[0, 0] = StringGenerator.translateString(StringContainer.CASH_DRAWER_OPEN);
            definitions[0, 1] = StringGenerator.translateString(StringContainer.CASH_DRAWERS_CLOSED);

            definitions[1, 0] = StringGenerator.translateString(StringContainer.RECEIPT_AND_CASSETTE_DOOR_CLOSED);
            definitions[1, 1] = StringGenerator.translateString(StringContainer.RECEIPT_CASSETTE_DOOR_OPEN);

            definitions[2, 0] = StringGenerator.translateString(StringContainer.NO_ERROR);
            definitions[2, 1] = StringGenerator.translateString(StringContainer.SLIP_JAM);

            definitions[3, 0] = StringGenerator.translateString(StringContainer.NO_ERROR);
            definitions[3, 1] = StringGenerator.translateString(StringContainer.KNIFE_ERROR);

            definitions[4, 0] = StringGenerator.translateString(StringContainer.NO_ERROR);
            definitions[4, 1] = StringGenerator.translateString(StringContainer.UNRECOVERABLE_ERROR);

            definitions[5, 0] = StringGenerator.translateString(StringContainer.NO_ERROR);
            definitions[5, 1] = StringGenerator.translateString(StringContainer.TEMP_VOLT_ERROR);

            definitions[6, 0] = StringGenerator.translateString(StringContainer.PAPER_ADEQUATE);
            definitions[6, 1] = StringGenerator.translateString(StringContainer.PAPER_LOW);

            definitions[7, 0] = StringGenerator.translateString(StringContainer.PAPER_ADEQUATE);
            definitions[7, 1] = StringGenerator.translateString(StringContainer.PAPER_LOW);

            definitions[8, 0] = StringGenerator.translateString(StringContainer.PAPER_PRESENT);
            definitions[8, 1] = StringGenerator.translateString(StringContainer.PAPER_OUT);

            definitions[9, 0] = StringGenerator.translateString(StringContainer.SLIP_PAPER_SELECTED);
            definitions[9, 1] = StringGenerator.translateString(StringContainer.RECEIPT_PAPER_SELECTED);

            definitions[10, 0] = StringGenerator.translateString(StringContainer.NOT_WAITING);
            definitions[10, 1] = StringGenerator.translateString(StringContainer.WAITING);

            definitions[11, 0] = StringGenerator.translateString(StringContainer.PAPER_PRESENT);
            definitions[11, 1] = StringGenerator.translateString(StringContainer.NO_PAPER);

            definitions[12, 0] = StringGenerator.translateString(StringContainer.PAPER_PRESENT);
            definitions[12, 1] = StringGenerator.translateString(StringContainer.NO_PAPER);
            Definitions = definitions;

            // Entries that are not assigned keep the default DISPLAY_STYLES value. Row 0 marks the
            // '0' case as an error, matching its open-drawer text, while the other rows mark only
            // column 1.
            DISPLAY_STYLES[,] styles = new DISPLAY_STYLES[13, 2];
            styles[0, 0] = DISPLAY_STYLES.ERROR;

            styles[1, 1] = DISPLAY_STYLES.ERROR;

            styles[2, 1] = DISPLAY_STYLES.ERROR;

            styles[3, 1] = DISPLAY_STYLES.ERROR;

            styles[4, 1] = DISPLAY_STYLES.ERROR;

            styles[5, 1] = DISPLAY_STYLES.ERROR;

            styles[6, 1] = DISPLAY_STYLES.WARNING;

            styles[7, 1] = DISPLAY_STYLES.WARNING;

            styles[8, 1] = DISPLAY_STYLES.ERROR;
            
            styles[10, 1] = DISPLAY_STYLES.WARNING;

            styles[11, 1] = DISPLAY_STYLES.ERROR;

            styles[12, 1] = DISPLAY_STYLES.ERROR;
            Styles = styles;
        }
    }
}
