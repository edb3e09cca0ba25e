/*
 * Writes a DataListBase's rows into a spreadsheet through ExcelBase, inside an Exports folder.
 * export first makes sure the file exists: a newly created file gets the header row, is saved and
 * is closed. It then reopens the file, adds one row per item, saves and always closes it. Each
 * cell is the item's property named by the binding list, turned into a string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ActionLib.DataListControls
{
    public class DataListToExcel
    {
        DataListBase db;
        ExcelBase eb;
        string folderPath;
        string fileName;

        public DataListToExcel(DataListBase db,string fileName)
        {
            this.db = db;
            this.fileName = fileName+"_"+DateTime.Now.ToString("yyyyMMdd");
            setExcelFolderPath();
        }

        void setExcelFolderPath()
        {
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            // The assembly's location is cut at the first occurrence of its name; for example,
            // C:\App\ActionLib.dll gives C:\App\Exports.
            string s = a.Location.Substring(0, a.Location.IndexOf(a.GetName().Name));
            folderPath = System.IO.Path.Combine(s, "Exports");
        }

        public void export()
        {
            initializeExcel();
            try
            {
                fillRows();
                save();
            }
            finally
            {
                close();
            }
        }

        void initializeExcel()
        {
            eb = new ExcelBase(folderPath, fileName);
            bool success = eb.createFile();
            // The header row is written only when createFile reports a new file; an existing file
            // keeps the header it already has.
            if (success)
            {
                eb.setTitleRow(db.getHeader());
                save();
                close();
            }
            eb.openFile();
        }

        void fillRows()
        {
          List<String> existing = db.getBindingList();
          List<String> list;
          ItemCollection rows = db.getRows();

            for (int i = 0; i < rows.Count; i++)
            {
                list = new List<string>();
                foreach (string type in existing)
                {
                    // The property is looked up by name on each row's runtime type; o+"" turns a
                    // null value into an empty cell.
                    object o = rows[i].GetType().GetProperty(type).GetValue(rows[i]);
                    list.Add(o+"");
                }
                eb.addElement(list);
            }
        }

        void save()
        {
            eb.save();
        }

        void close()
        {
            eb.close();
        }
    }
}
