/*
 * Shows the fiscal printer's category VAT entries as check boxes, one per department, each
 * carrying its own bit flag. The constructor first reads the meal-voucher bit mask, and getTheList
 * uses that mask to pre-check boxes, so LoadMealVoucherInfo must run before GetCheckBoxList.
 * SelectionChanged rebuilds the list, filtered to a single VAT rate. getValue takes the selected
 * values from the control, while the check handlers keep a separate running sum.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using ActionLib.Controls;
using JaltaNex;

using JaltaNex.Action;
using JaltaNex.Reader;

using TalvaBex;

namespace ActionLib.Paramaters
{
    public class IParamMealVoucherVats : IParamCheckBoxList
    {

        private int departmentFlags;
        /// <summary>
        /// Meal-voucher department mask read from the printer; a box is pre-checked when all of its
        /// bit is set here.
        /// </summary>
        public int nFPBitFlag;

        /// <summary>
        /// Twelve single-bit flags, handed out in order to each VAT entry that is kept.
        /// </summary>
        int[] BitFlag = 
        {
            0x00000001,
            0x00000002,
            0x00000004,
            0x00000008,
            0x00000010,
            0x00000020,
            0x00000040,
            0x00000080,
            0x00000100,
            0x00000200, 
            0x00000400,
            0x00000800
        };

        /// <summary>
        /// These three lists run in parallel: the same index gives the name, the flag and the VAT
        /// value of one entry.
        /// </summary>
        List<string> sectionText = new List<string>();
        List<int> sectionBitFlagValues = new List<int>();
        List<int> sectionVatValues = new List<int>();

        /// <summary>
        /// 999 means no VAT filter, so every entry is listed.
        /// </summary>
        int _selectedValue = 999;

        public IParamMealVoucherVats()
            : base()
        {
            LoadMealVoucherInfo();      
            // If the printer cannot be opened, the empty list from the base constructor stays in
            // place.
            GetCheckBoxList();
            checkBoxList.AddCheckBoxChecked(new RoutedEventHandler(CheckBoxZone_Checked));
            checkBoxList.AddCheckBoxUnchecked(new RoutedEventHandler(CheckBoxZone_Unchecked));
            checkBoxList.FontSize = 15;
            checkBoxList.HorizontalAlignment = HorizontalAlignment.Left;
        }

        private void GetCheckBoxList() //fcuGetVats
        {
            int ret;

            if (FiscalPrinterManager.Instance.openPrinTer(out ret))
            {

                DepartmentVatTable depTable, catTable;
                int res = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetVats(out depTable, out catTable);
                if (res != 0)
                    throw new Exception("Cannot read vat data from fiscal unit.");

                // depTableIndex counts only kept entries, so the flags stay consecutive: with
                // percents 80, 999 and 180, the first and third entries get 0x1 and 0x2 and VAT
                // values 8 and 18.
                for (int depTableIndex = 0, j = 0; j < catTable.deptVats.Length; j++)
                {
                    if (catTable.deptVats[j].percent != 999)
                    {
                        // An empty char array trims trailing white space from the name.
                        string companyId = catTable.deptVats[j].DeptName.TrimEnd(new char[0]);
                        // The leading space is only for display; the blank check in getTheList
                        // trims it away again.
                        sectionText.Add(" " + companyId);
                        sectionVatValues.Add(catTable.deptVats[j].percent / 10);
                        sectionBitFlagValues.Add(BitFlag[depTableIndex]);
                        depTableIndex++;
                    }

                }
                checkBoxList = new CheckBoxList(getTheList(sectionText, sectionBitFlagValues, sectionVatValues));
            }
        }

        public void SelectionChanged(int SelectedValue)
        {
            // Stores the filter and replaces the shown items with those whose VAT value equals it.
            _selectedValue = SelectedValue;

            checkBoxList.changeList(getTheList(sectionText, sectionBitFlagValues, sectionVatValues));
        }

        public ObservableCollection<CheckBoxList.BoolStringClass> getTheList(List<string> itemList, List<int> valueList, List<int> vatList)
        {
            // Only the first two lists are length-checked; vatList is indexed as if it were the
            // same length.
            if (itemList.Count != valueList.Count)
                return null;
            ObservableCollection<CheckBoxList.BoolStringClass> coll = new ObservableCollection<CheckBoxList.BoolStringClass>();

            for (int i = 0; i < itemList.Count; i++)
            {
                if (vatList[i] == _selectedValue || _selectedValue == 999)
                {
                    bool selected = false;
                    // With flag 0x2 and a mask of 0x3, 0x2 & 0x3 equals 0x2, so the box starts
                    // checked.
                    if ((valueList[i] & nFPBitFlag) == valueList[i])
                        selected = true;

                    // Entries whose name is blank after trimming are left out.
                    if (!string.IsNullOrEmpty(itemList[i].Trim()))
                        coll.Add(new CheckBoxList.BoolStringClass() { TheText = itemList[i], TheValue = valueList[i], IsChecked = selected });
                }
            }

            return coll;
        }

        public override string getValue()
        {
            return checkBoxList.getSelectedItemValues();
        }

        public void LoadMealVoucherInfo()
        {
            int ret;

            if (FiscalPrinterManager.Instance.openPrinTer(out ret))
            {
                int nFPMaxAllowedAmtCents;
                // The result code and the maximum amount are not used here; only nFPBitFlag is
                // kept.
                int res = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetMealVoucherDepartmentInfo(out nFPBitFlag, out nFPMaxAllowedAmtCents);
            }
        }

        private void CheckBoxZone_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            // Adds the box's parsed Tag to departmentFlags; unchecking subtracts it again.
            departmentFlags += int.Parse(cb.Tag.ToString());
        }
        private void CheckBoxZone_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            departmentFlags -= int.Parse(cb.Tag.ToString());
        }

    }
}
