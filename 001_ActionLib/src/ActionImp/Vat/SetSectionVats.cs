/*
 * Edits the VAT rate and name held by each department entry in the fiscal unit. fill reads the VAT
 * table and the department table, offers the defined rates as combo choices after a translated
 * None entry, and loads department entry i into parameter i. _run later splits each parameter back
 * into a rate and a name, builds a DepartmentVatTable and sends it only if the printer opens.
 */
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ActionLib.Controls;
using TalvaBex;
using ActionLib.Paramaters;
using System.Windows;

namespace ActionLib.ActionImp.Vat
{
    public class SetSectionVats : DisplayableCommand
    {
        /// <summary>
        /// fill places this text at combo index 0, so index 0 is the choice left selected when a
        /// department's rate matches no defined rate.
        /// </summary>
        public String None { get { return StringGenerator.translateString(StringContainer.NONE); } }

        public override Control _getDisplayable()
        {
            return new DataDisplayer
            (
                new List<DataElement> 
                { 
                    new DataElement(StringGenerator.translateString("#success"), "", DISPLAY_STYLES.NORMAL, 50),
                    new DataElement(StringGenerator.translateString("#warning"), "", DISPLAY_STYLES.WARNING, 50),
                    new DataElement(StringGenerator.translateString("#z report required"), "", DISPLAY_STYLES.WARNING, 50)
                }
            );
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int retVal;

            DepartmentVatTable table = DepartmentVatTable.create();

            int i = 0;
            foreach (var p in actionParams)
            {
                // Each value is the rate text and the name joined by DELIMETER_CHAR. A value
                // without the delimiter has no pars[1] and throws at the copy below.
                string[] pars = p.Value.Split(IParamComboWithTextBox.DELIMETER_CHAR);
                table.deptVats[i].index = i;
                int num;
                // Rates are held in tenths, so "18" becomes 180. Any text that isn't an integer
                // becomes 999, and fill leaves 999 out of the rate choices.
                table.deptVats[i].percent = int.TryParse(pars[0], out num) ? num * 10 : 999;
                // Copies at most 20 name characters into deptName, starting at index 0; a
                // 25-character name keeps only its first 20.
                pars[1].CopyTo(0, table.deptVats[i].deptName, 0, pars[1].Length > 20 ? 20 : pars[1].Length);

                i++;
            }
            

            if (FiscalPrinterManager.Instance.openPrinTer(out retVal))
            {
                // This line runs only when the printer opens; otherwise retVal keeps the code that
                // openPrinTer set.
                retVal = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetVats(table);
            }

            return retVal;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            VatTable vatTable, printVatTable;

            int ret = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetVATTable(out vatTable, out printVatTable);
            if (ret != (int)LANNELIX_Status.OK)
                throw new Exception("Cannot read vat data from fiscal unit.");

            DepartmentVatTable sectionTable, printSectionTable;
            ret = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetVats(out sectionTable, out printSectionTable);
            if (ret != (int)LANNELIX_Status.OK)
                throw new Exception("Cannot read vat data from fiscal unit.");

            // Turns each rate into a whole number by integer division, so 180 gives "18" and 85
            // gives "8". Entries at 999 are skipped, so the list can be shorter than the VAT
            // table.
            List<string> val = printVatTable.vats.Where(o => o.percent != 999).Select(o => (o.percent / 10).ToString()).ToList();
            val.Insert(0, None);
            for (int i = 0; i < parameters.Count; i++)
            {
                ParamaterBase pb = parameters[i];
                if (pb is IParamComboWithTextBox)
                {
                    IParamComboWithTextBox param = (IParamComboWithTextBox)pb;
                    
                    param.setComboValues(val);
                    param.setText(printSectionTable.deptVats[i].DeptName);
                    // The rate is matched as text against the choices. An entry at 999 gives 99,
                    // which matches nothing unless a defined rate also divides to 99, so that
                    // department stays on None.
                    int key = printSectionTable.deptVats[i].percent / 10;
                    param.setComboSelectedIndex(0);
                    for (int k = 0; k < val.Count; k++)
                    {
                        if (String.Compare(val[k], key.ToString()) == 0)
                        {
                            param.setComboSelectedIndex(k);
                            break;
                        }
                    }
                }
            }
        }
    }
}
