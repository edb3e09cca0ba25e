/*
 * Reads and writes the fiscal unit's VAT rate table through one text box per rate. fill shows each
 * rate as a whole number, or blank when it is 999. _run parses the boxes back into tenths and
 * sends a VatTable only if the printer opens.
 */
using ActionLib.Controls;
using ActionLib.Paramaters;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ActionLib.ActionImp.Vat
{
    public class SetVatTable : DisplayableCommand
    {
        public override Control _getDisplayable()
        {
            return new DataDisplayer
            (
                    new List<DataElement> { new DataElement(StringGenerator.translateString("#success"), "", DISPLAY_STYLES.NORMAL, 50),
                    new DataElement(StringGenerator.translateString("#warning"), "", DISPLAY_STYLES.WARNING, 50),
                    new DataElement(StringGenerator.translateString("#z report required"), "", DISPLAY_STYLES.WARNING, 50) }
                );
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int retVal;

            if (FiscalPrinterManager.Instance.openPrinTer(out retVal))
            {
                // Parsed before the table exists: "18" becomes 180, and empty or non-numeric text
                // becomes 999, the value that fill shows as blank.
                List<int> vatPercents = actionParams.Select(o => { int vatval; return int.TryParse(o.Value, out vatval) ? vatval * 10 : 999; }).ToList();

                var table = VatTable.create();

                // The table's length drives the loop, so actionParams must hold at least that many
                // values or vatPercents[i] throws.
                for (int i = 0; i < table.vats.Length; i++)
                {
                    // Each entry's index equals its array position, so entry i takes the value of
                    // parameter i.
                    table.vats[i].index = i;
                    table.vats[i].percent = vatPercents[i];
                }

                retVal = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetVATTable(table);
            }

            return retVal;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            VatTable vatTable, printVatTable;

            // A failed read throws before any parameter is set. Only printVatTable, the second
            // table returned, is used.
            int ret = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetVATTable(out vatTable, out printVatTable);
            if (ret != (int)LANNELIX_Status.OK)
                throw new ArgumentNullException("Cannot read vat data from fiscal unit.");

            for (int i = 0; i < parameters.Count; i++)
            {
                ParamaterBase pb = parameters[i];
                if (pb is IParamTxtBox)
                {
                    IParamTxtBox param = (IParamTxtBox)pb;

                    // Integer division by 10 means 185 shows as "18". Parameter i must have a
                    // matching vats[i], or the indexing throws.
                    if(printVatTable.vats[i].percent != 999)
                        param.setText((printVatTable.vats[i].percent / 10).ToString());
                    else
                        param.setText("");
                }
            }
        }
    }
}
