/*
 * Prints, or saves, a range of the printer's electronic journal. _run reads the range from
 * numbered parameters. With a Z-number search, the range is either one Z/document pair or a
 * start-and-end range. With a date search, the dates are reformatted and the document numbers are
 * zero-padded. The range is then checked, and fcuEJCopy is called, or fcuEJDump when isSaveEJ is
 * set. fill loads the two combo boxes (detail type and search type) and hooks both to
 * cmbSelectionChanged, which enables only the input fields that the current choices use.
 */
using System;
using System.Collections.Generic;
using JaltaNex;
using JaltaNex.Action;
using System.Windows.Controls;
using ActionLib.Paramaters;

namespace ActionLib.ActionImp.Fiscal
{   
    public class PrintEJCopy : NonDisplayableCommand
    {
        /// <summary>
        /// Set to true by the SaveEJDump subclass, which switches _run from printing the copy to
        /// dumping it.
        /// </summary>
        protected bool isSaveEJ = false;
        public List<ParamaterBase> paramaters { get; set; }
        /// <summary>
        /// These values serve both as parameter IDs for GetValueByID and fill, and as positions in
        /// the paramaters list in cmbSelectionChanged.
        /// </summary>
        private const int DetailTypeIndex = 0;
        private const int SearchTypeIndex = 1;

        public override int _run(List<ParameterInfo> actionParams)
        {
            String startZ = "";
            String endZ = "";
            String startDoc = "";
            String endDoc = "";
            
            //Because of using PrintEjCopy twice, these different Index numbers should be used
            String sDetailType = GetValueByID(DetailTypeIndex, actionParams);
            // Yields 0 for the translated Z-number text and 1 for the translated date text, and
            // throws for anything else. The result is also passed to the printer as the detail
            // type.
            int detailType = getDetailIndex(sDetailType);

            // Z-number search. Parameters 2 and 3 hold a single Z/document pair; 4 to 7 hold a
            // start and end range.
            if (detailType == DetailTypeIndex)
            {
                String searchType = GetValueByID(SearchTypeIndex, actionParams);
                // For a single-document search, the same Z and document number are used as both
                // start and end.
                if (string.Compare(searchType, StringGenerator.translateString(StringContainer.SINGLE_DOC_SEARCH)) == 0)
                {
                    startZ = endZ = GetValueByID(2, actionParams);
                    startDoc = endDoc = GetValueByID(3, actionParams);
                }
                else
                {
                    startZ = GetValueByID(4, actionParams);
                    endZ = GetValueByID(5, actionParams);
                    startDoc = GetValueByID(6, actionParams);
                    endDoc = GetValueByID(7, actionParams);
                }
            }
            else
            {
                startZ = GetValueByID(8, actionParams);
                endZ = GetValueByID(9, actionParams);
                startDoc = GetValueByID(10, actionParams);
                endDoc = GetValueByID(11, actionParams);
                // Date search. yyyyMMdd yields eight digits, so the integer comparison in
                // isValidParameters orders the dates in time.
                startZ = Convert.ToDateTime(startZ).ToString("yyyyMMdd");
                endZ = Convert.ToDateTime(endZ).ToString("yyyyMMdd");
                // Pads document numbers to eight digits, for example "42" becomes "00000042".
                startDoc = startDoc.PadLeft(8, '0');
                endDoc = endDoc.PadLeft(8, '0');
            }
           
               int result;
               // An invalid range returns -1 before the printer is opened.
               if (!isValidParameters(startZ, endZ, startDoc, endDoc))
                   return -1;
               else
               {
                   // When opening fails, result keeps the code set by openPrinTer.
                   if (FiscalPrinterManager.Instance.openPrinTer(out result))
                   {
                       if (isSaveEJ)
                       {
                           result = FiscalPrinterManager.Instance.FiscalPrinter.fcuEJDump(detailType, startZ, startDoc, endZ, endDoc, null);
                       }
                       else
                       {
                           result = FiscalPrinterManager.Instance.FiscalPrinter.fcuEJCopy(detailType, startZ, startDoc, endZ, endDoc);
                       }
                   }
                   return result;
               }
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not numeric. The end Z must not be below the
        /// start Z, and document numbers are compared only when both Z values are equal. For
        /// example, Z 5 to 5 with documents 10 to 3 is rejected.
        /// </summary>
        private bool isValidParameters(String startZ, String endZ, String startDoc, String endDoc)
        {
          int retVal = Convert.ToInt32(endZ).CompareTo(Convert.ToInt32(startZ));
          if (retVal < 0 || (retVal == 0 && Convert.ToInt32(endDoc) < Convert.ToInt32(startDoc)))	// Belge no hatali.
          {
           return false;
          }
          return true;
        }

        private int getDetailIndex(String sDetailType)
        {
            if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.Z_NO)) == 0)
                return 0;
            else if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.DATE)) == 0)
                return 1;
            else
                throw new Exception("Detail type was not valid");
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            paramaters = parameters;
            // Loads the detail-type combo (Z number or date) and the search-type combo (single or
            // detailed), preselects the first item of each, and attaches the shared selection
            // handler.
            foreach (ParamaterBase param in parameters)
            {
                // After the search-type combo has been loaded once, later calls to fill only
                // replace paramaters and set nothing up again.
                if(ComboFilled)
                    return;

                if(param.ID == DetailTypeIndex)
                {
                    IParamComboBox combobox = param as IParamComboBox;
                    combobox.setDefaultText(StringGenerator.translateString("#select"));
                    List<String> source = new List<string>();
                    source.Add(StringGenerator.translateString(StringContainer.Z_NO));
                    source.Add(StringGenerator.translateString(StringContainer.DATE));
                    combobox.setItemSource(source, true);
                    combobox.comboBoxBase.AddSelectionChanged(cmbSelectionChanged);
                    combobox.setSelectedIndex(0);
                    // Stays false here, so the loop continues on to the search-type parameter.
                    ComboFilled = false;
                }
                else if ( param.ID == SearchTypeIndex)
                {
                    IParamComboBox combobox = param as IParamComboBox;
                    combobox.setDefaultText(StringGenerator.translateString("#select"));
                    List<String> source = new List<string>();
                    source.Add(StringGenerator.translateString(StringContainer.SINGLE_DOC_SEARCH));
                    source.Add(StringGenerator.translateString(StringContainer.DETAILED_SEARCH));
                    combobox.setItemSource(source, true);
                    combobox.comboBoxBase.AddSelectionChanged(cmbSelectionChanged);
                    combobox.setSelectedIndex(0);
                    // Setting the flag and breaking ends setup; the next fill call returns at the
                    // check above.
                    ComboFilled = true;
                    break;

                }
            }
        }
        private bool ComboFilled = false;
        /// <summary>
        /// Looks parameters up by list position, so the list order must match the IDs used in _run.
        /// </summary>
        private void cmbSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
           IParamComboBox combotop = paramaters[DetailTypeIndex] as IParamComboBox;
           IParamComboBox combo = paramaters[SearchTypeIndex] as IParamComboBox;
           
            // First detail item (Z number): the search-type combo is enabled, and the date fields
            // 8 to 11 are disabled.
            if(combotop.getSelectedIndex() == DetailTypeIndex)
            {
                paramaters[SearchTypeIndex].enable();
                // First search item (single document) enables fields 2 and 3; the detailed search
                // enables the range fields 4 to 7.
                if(combo.getSelectedIndex() == DetailTypeIndex)
                {
                    paramaters[2].enable();
                    paramaters[3].enable();
                    paramaters[4].disable();
                    paramaters[5].disable();
                    paramaters[6].disable();
                    paramaters[7].disable();
                }
                else
                {
                    paramaters[2].disable();
                    paramaters[3].disable();
                    paramaters[4].enable();
                    paramaters[5].enable();
                    paramaters[6].enable();
                    paramaters[7].enable();
                }
                paramaters[8].disable();
                paramaters[9].disable();
                paramaters[10].disable();
                paramaters[11].disable();
            }
            else 
            { 
                // Date search: fields 8 to 11 are enabled, and every Z-number field is disabled,
                // including the search-type combo at position 1.
                paramaters[11].enable(); 
                paramaters[10].enable(); 
                paramaters[9].enable(); 
                paramaters[8].enable(); 
                paramaters[7].disable();
                paramaters[6].disable();
                paramaters[5].disable();
                paramaters[4].disable();
                paramaters[3].disable();
                paramaters[2].disable();
                paramaters[1].disable();
            }
        }
    }
}
