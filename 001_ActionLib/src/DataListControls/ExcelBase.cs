/*
 * Writes and reads Excel workbooks through the Excel COM interop application, keeping one
 * application, workbook and worksheet open between calls. The usual order is construct, then
 * createFile or openFile, then setTitleRow and addElement, then save, and finally close.
 * createFile and openFile both go through initilize, which starts Excel and switches the thread
 * culture. close releases the COM objects and puts the saved culture back. addElement and isExist
 * read xlWorkSheet, which only openFile assigns.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using System.Threading;
using System.Globalization;

namespace ActionLib.DataListControls
{
    public class ExcelBase
    {
        private Excel.Application excelApp;
        private Excel.Workbook xlWorkBook;
        private Excel.Worksheet xlWorkSheet;
        private string folderPath;
        private string fileName;
        private string fullPath;
        /// <summary>
        /// Culture the thread had before the first initilize; close restores it and resets this
        /// field to null.
        /// </summary>
        private CultureInfo currentCulture;

        /// <summary>
        /// A null or empty fileName is replaced by a timestamp-based name, and any existing
        /// workbook at the resulting path is deleted right away.
        /// </summary>
        public ExcelBase(string folderPath, string fileName)
        {
            this.folderPath = folderPath;
            this.fileName = string.IsNullOrEmpty(fileName) ? getDefaultFileName() : fileName;
            // For folderPath "out" and fileName "report", fullPath becomes "out\report.xlsx"; the
            // extension is always appended.
            fullPath = Path.Combine(folderPath, this.fileName + ".xlsx");
            if (File.Exists(fullPath))
                File.Delete(fullPath);
        }

        /// <summary>
        /// Returns false when a file already exists at fullPath, and true after saving the new
        /// blank workbook there.
        /// </summary>
        public bool createFile()
        {
            initilize();
            // An empty folderPath skips folder creation, so the file lands in the process's
            // current directory.
            if (!Directory.Exists(folderPath) && !string.IsNullOrEmpty(folderPath))
                Directory.CreateDirectory(folderPath);	// Create non-existant folder
            if (File.Exists(fullPath))					// Does the file already exist?
                return false;
            else										// The file does not yet exist?
            {
                // Saves the workbook that initilize just added, which is the active one in the new
                // Excel instance.
                excelApp.ActiveWorkbook.SaveAs(fullPath, Missing.Value,
                                               Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                                               Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value,
                                               Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                return true;
            }
        }
        private string getDefaultFileName()
        {
            // Builds the name from the current time, followed directly by the executing assembly's
            // name.
            return DateTime.Now.ToString("yyyyMMddhhmmss") + Assembly.GetExecutingAssembly().GetName().Name;
        }

        public void openFile()
        {
            // Does nothing, and starts no Excel instance, when the file is absent.
            if (!File.Exists(fullPath))
                return;
            initilize();
            xlWorkBook = excelApp.Workbooks.Open(fullPath, 0, false, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t",false, false, 0, true, 1, 0);
            // Only the first worksheet (Excel indexes from 1) is used by the other methods.
            xlWorkSheet = (Excel.Worksheet)xlWorkBook.Worksheets.get_Item(1);
        }

        /// <summary>
        /// The null check keeps the first saved culture when initilize runs twice, as in createFile
        /// followed by openFile, so close restores the caller's culture rather than en-US.
        /// </summary>
        private void initilize()
        {
            //culture info for excel
            // The calling thread stays on en-US while Excel works; close assigns the saved culture
            // back.
            if (currentCulture == null)
                currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            //Create a new Workbook.
            excelApp = new Excel.Application();
            xlWorkBook = excelApp.Workbooks.Add(Missing.Value);
        }
        public void setTitleRow(List<string> titles)
        {
            // Returns silently before createFile or openFile has started Excel.
            if (excelApp == null)
            {
                return;
            }
            for (int i = 0; i < titles.Count; i++)
            {
                // Column letters come from 'A' plus the index, so title 2 is written to cell "C1".
                setTitleCell(excelApp.get_Range(string.Format("{0}{1}", Convert.ToChar(65 + i), 1), Missing.Value), titles[i]);
            }
            // Selecting A2 makes the first addElement write to the row under the titles.
            excelApp.get_Range("A2", Missing.Value).Select();
        }
        private void setTitleCell(Excel.Range r, string title)
        {
            r.set_Value(Missing.Value, title);
            // The literal is in BGR order, as its comment notes.
            r.Interior.Color = 0xF1D9C5;// 0xBBGGRR
            r.Font.Bold = true;
            r.WrapText = true;
            r.ColumnWidth = 30;
        }

        /// <summary>
        /// Writes one row starting at the active cell, then moves the selection down so the next
        /// call writes the following row.
        /// </summary>
        public void addElement(List<string> values)
        {
            // The row is dropped unless it has exactly as many values as the sheet's used range
            // has columns, for example three values for three titles.
            if (values.Count != xlWorkSheet.UsedRange.Columns.Count)
                return;
            for (int i = 0; i < values.Count; i++)
            {
                // Text format is set before the value so Excel keeps each string as text instead
                // of converting it.
                excelApp.ActiveCell.get_Offset(0, i).NumberFormat = "@";
                excelApp.ActiveCell.get_Offset(0, i).set_Value(Missing.Value, values[i]);
            }
            excelApp.ActiveCell.get_Offset(1, 0).Select();
        }
        public string getElement(Excel.Range r)
        {
            return r.get_Value(Missing.Value).ToString();
        }
        /// <summary>
        /// Compares elm against every used row of the 1-based column colIndex, including the title
        /// row, and stops at the first match.
        /// </summary>
        public bool isExist(string elm, int colIndex)
        {
            Excel.Range used = xlWorkSheet.UsedRange;
            for (int i = 1; i <= used.Rows.Count; i++)
            {
                if (elm.CompareTo((object)(used.Cells[i, colIndex] as Excel.Range).get_Value(Missing.Value)) == 0)
                    return true;
            }
            return false;
        }
        public void save()
        {
            // Alerts are off only while saving and are switched back on afterwards.
            excelApp.DisplayAlerts = false;//alert popup'u kapattıldı
            xlWorkBook.Save();
            excelApp.DisplayAlerts = true; //açıldı
        }

        /// <summary>
        /// Closes the workbook, quits Excel, then releases the sheet, book and application before
        /// restoring the thread culture.
        /// </summary>
        public void close()
        {
            xlWorkBook.Close(Missing.Value, Missing.Value, Missing.Value);
            excelApp.Quit();
            releaseObject(xlWorkSheet);
            releaseObject(xlWorkBook);
            releaseObject(excelApp);
            if (currentCulture != null)
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
            currentCulture = null;
        }

        /// <summary>
        /// Exceptions from the release are swallowed, and a full garbage collection runs every
        /// time.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
            }
            catch (Exception)
            {
            }
            finally
            {
                obj = null;
                GC.Collect();
            }
        }    
    }
}
