/*
 * Sends meal voucher VAT settings to the fiscal unit. fill puts the VAT rates read from the unit
 * into combo box 0, with an All entry first. It hooks the box's selection to the meal voucher VAT
 * control at ID 1, which gets 999 for All or else the selected number. _run sends the number from
 * parameter 1 to the unit and keeps the unit's return value in nReturnVal. _getDisplayable shows
 * an error entry when that value is above zero. Otherwise it shows a Z-report-required warning and
 * success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using ActionLib.Paramaters;

namespace ActionLib.ActionImp.Vat {
    public class SetMealVoucherVatTableAndSectionVat : DisplayableCommand {
        private const int ID_COMBOBOXCONTROL1 = 0;
        private const int ID_CHECKBOXLISTCONTROL1 = 1;

        private IParamMealVoucherVats mealVoucherVats;

        private List<ParamaterBase> paramaters {
            get;
            set;
        }

        public string All {
            get {
                return StringGenerator.translateString("#all");
            }
        }

        /// <summary>
        /// Set by _run; any value above zero makes _getDisplayable show only the error entry.
        /// </summary>
        int nReturnVal = 0;
        public override Control _getDisplayable() {
            List<ActionLib.Controls.DataElement> elements = new List<ActionLib.Controls.DataElement>();
            if (nReturnVal > 0) {
                elements.Add(new ActionLib.Controls.DataElement(StringGenerator.translateString("#error"), "", ActionLib.Controls.DISPLAY_STYLES.ERROR, 20));
            } else {
                elements.Add(new ActionLib.Controls.DataElement(StringGenerator.translateString("#z report required"), "", ActionLib.Controls.DISPLAY_STYLES.WARNING, 20));
                elements.Add(new ActionLib.Controls.DataElement(StringGenerator.translateString("#success"), "", ActionLib.Controls.DISPLAY_STYLES.NORMAL, 20));
            }

            return new ActionLib.Controls.DataDisplayer(elements);
        }

        public override int _run(List<ParameterInfo> actionParams) {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result)) {
                int nIndex = 0;
                // nIndex stays 0; only the table index comes from the parameters, and it must be
                // numeric for Int32.Parse.
                int nTableIndex = Int32.Parse(ActionBase.GetValueByID(1, actionParams));

                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetMealVoucherDepartmentInfo(nTableIndex, nIndex, out nReturnVal);
            }
            return result;
        }

        public override void fill(List<ParamaterBase> paramaters) {
            this.paramaters = paramaters;
            foreach (ParamaterBase pb in paramaters) {
                if (pb.ID == ID_COMBOBOXCONTROL1) {
                    IParamComboBox pcb = pb as IParamComboBox;
                    pcb.setDefaultText(StringGenerator.translateString("#select"));
                    pcb.setItemSource(getVatTableList(), true);
                    pcb.comboBoxBase.AddSelectionChanged(new System.Windows.Controls.SelectionChangedEventHandler(cmbSelectionChanged));
                    pcb.setSelectedIndex(0);
                } else if (pb.ID == ID_CHECKBOXLISTCONTROL1) {
                    mealVoucherVats = pb as IParamMealVoucherVats;

                    // The control in the list gets nFPBitFlag from a newly built
                    // IParamMealVoucherVats, then receives 999, the same value the combo sends for
                    // All.
                    mealVoucherVats = new ActionLib.Paramaters.IParamMealVoucherVats();
                    (paramaters[ID_CHECKBOXLISTCONTROL1] as IParamMealVoucherVats).nFPBitFlag = mealVoucherVats.nFPBitFlag;
                    (paramaters[ID_CHECKBOXLISTCONTROL1] as IParamMealVoucherVats).SelectionChanged(999);
                }
            }
        }

        /// <summary>
        /// Index 0 is the All entry and is sent as 999; other entries are rate strings parsed back
        /// to int.
        /// </summary>
        void cmbSelectionChanged(object sender, SelectionChangedEventArgs e) {
            IParamComboBox pc1 = paramaters[ID_COMBOBOXCONTROL1] as IParamComboBox;
            int tableNumber = 0;
            if (pc1.getSelectedIndex() == 0)
                tableNumber = 999;
            else
                tableNumber = int.Parse(pc1.getValue());
            (paramaters[ID_CHECKBOXLISTCONTROL1] as IParamMealVoucherVats).SelectionChanged(tableNumber);
        }

        private List<string> getVatTableList() {
            int retVal = 0;
            List<string> ret = new List<string>();
            if (FiscalPrinterManager.Instance.openPrinTer(out retVal)) {
                VatTable aVatTable; VatTable vatTb;

                int result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetVATTable(out aVatTable, out vatTb);
                if (result != SUCCESS)
                    throw new Exception("Cannot read vat data from fiscal unit.");

                // Entries with percent 999 are left out and each remaining percent is divided by
                // 10, so 180 shows as "18"; All is then put first. If the printer cannot be
                // opened, an empty list is returned.
                ret = vatTb.vats.Where(o => o.percent != 999).Select(o => (o.percent / 10).ToString()).ToList();
                ret.Insert(0, All);
            }
            return ret;
        }
    }
}
