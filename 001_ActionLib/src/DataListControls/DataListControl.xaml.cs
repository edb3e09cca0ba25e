/*
 * A titled list view whose columns come from two parallel lists, header texts and property paths,
 * with buttons that export the shown rows to XML or to Excel. setHeader and setBindingList must
 * run before setColumn, which pairs the two lists by index. XML export runs exportXML on the UI
 * thread through the dispatcher and writes through Serialize into a Reports folder at the drive
 * root. Excel export hands this control to DataListToExcel, which reads the headers, paths and
 * rows back through the DataListBase getters. Both exports run in a BackgroundWorker behind a
 * notification window and report success, or the exception text, in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActionLib.ActionImp.Reports;
using ActionLib.Controls;
using System.ComponentModel;
using System.Collections.Generic;
using JaltaNex;
using System.Xml.Serialization;
using System.Reflection;
using System.Linq;


namespace ActionLib.DataListControls
{
    /// <summary>
    /// Interaction logic for DataListControl.xaml
    /// </summary>
    public partial class DataListControl : UserControl,DataListBase
    {
        List<string> headerList;
        List<string> bindingList;
        List<FMReceiptData> fMReceiptDataList = new List<FMReceiptData>();
        /// <summary>
        /// Static, so one value is shared by all instances; exportXML sets it just before each
        /// Serialize call, which reads it for the file name.
        /// </summary>
        static string fileName = "";

        public DataListControl()
        {
            InitializeComponent();
            btnExportToXML.Content = StringGenerator.translateString("#ExportToXML");
            btnExportToExcel.Content = StringGenerator.translateString("#ExportToExcel");
        }

        public void setHeader(List<string> headerList)
        {
            this.headerList = headerList;
        }

        public void setBindingList(List<string> bindingList)
        {
            this.bindingList = bindingList;
        }

        /// <summary>
        /// Column i binds to bindingList[i] and shows headerList[i] at width 80. bindingList needs
        /// at least as many entries as headerList, or indexing throws.
        /// </summary>
        public void setColumn()
        {
            GridView gridView = new GridView();
            gridView.AllowsColumnReorder = true;
            for (int i = 0; i < headerList.Count; i++)
            { 
                GridViewColumn gridViewColumn = new GridViewColumn();
                gridViewColumn.DisplayMemberBinding = new System.Windows.Data.Binding(bindingList[i]);
                gridViewColumn.Header = headerList[i];
                gridViewColumn.Width = 80;
                gridView.Columns.Add(gridViewColumn);
            }
            listData.View = gridView;
        }

        public void setItemSource(System.Collections.IEnumerable itemsSource)
        {
            listData.ItemsSource = itemsSource;
        }

        /// <summary>
        /// Writes the list to &lt;drive root&gt;TalvaBex\Reports\&lt;tag&gt;&lt;fileName&gt;.xml,
        /// replacing any file of that name. The element type and its base type are passed as extra
        /// types so items typed as object or a subclass can be serialized. An empty list fails at
        /// list[0].
        /// </summary>
        static void Serialize<T>(List<T> data, string tag)
        {
  
            try
            {
                XmlSerializer formatter = null;
                string fileType = "";

                if (data != null)
                {
                    List<T> list = data;

                    Type type = data.GetType();
                    Type type1 = list[0].GetType();
                    Type baseType1 = type1.BaseType;

                    fileType = type1.ToString();
              

                    formatter = new XmlSerializer(type, new Type[] { type1, baseType1 });
                }
                else
                {
                    Type type = data.GetType();
                    Type baseType1 = type.BaseType;
                    fileType = type.ToString();

             
                    formatter = new XmlSerializer(type, new Type[] { baseType1 });
                }
               
            

                    // The reports folder sits at the root of the drive holding the current
                    // directory, e.g. C:\TalvaBex\Reports\ when running from C:\App.
                    System.IO.DriveInfo drive = new System.IO.DriveInfo(System.IO.Directory.GetCurrentDirectory());
                    string path = drive.Name + @"TalvaBex\Reports\";
                    System.IO.FileInfo file = new System.IO.FileInfo(path);
                    // The path ends in a backslash, so the FileInfo's Directory is the Reports
                    // folder itself. Create makes it along with any missing parent folders, and
                    // does nothing if it already exists.
                    file.Directory.Create();
                    System.IO.FileStream stream = new System.IO.FileStream(path + tag + fileName + ".xml", System.IO.FileMode.Create);
              
                    formatter.Serialize(stream, data);
      
                    stream.Close();
                
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the stack trace; the error reaches
                // btnExport_Click's worker, which shows it to the user.
                throw;
            }

        }

        /// <summary>
        /// Scans every type in every loaded assembly for those assignable to T and registers them
        /// as extra types, so items of T's subtypes can be serialized through a T-typed serializer.
        /// </summary>
        public static XmlSerializer GetSerializer<T>(T data)
        {
            Type[] reportTypes = AppDomain.CurrentDomain.GetAssemblies()
              .SelectMany(lAssembly => lAssembly.GetTypes(), (lAssembly, lType) => new { lAssembly, lType })
              .Where(a => typeof(T).IsAssignableFrom(a.lType))
              .Select(a => a.lType).ToArray();

       

            return new XmlSerializer(typeof(T), reportTypes);
        }

        public void exportXML(ItemCollection rows)
        {
            // The branch is chosen from the first row alone, and an empty collection fails at
            // rows[0].
            if(rows[0] is FMReceiptData)
            {
                fMReceiptDataList.Clear();
                string firstItem="";
                string lastItem="";
                int count = 0;
                FMReceiptData fMReceiptData=null;
                foreach (object item in rows)
                {
                    // Every row must be FMReceiptData here; any other row throws
                    // InvalidCastException, which fails the export.
                    fMReceiptData = (FMReceiptData)item;
                    if (count == 0) firstItem = fMReceiptData.ZNo + "";
                    fMReceiptDataList.Add(fMReceiptData);
                    count++;
                }
                lastItem = fMReceiptData.ZNo + "";
                // Named from the ZNo of the first and last rows plus the day as ddMMyyyy. For
                // example, ZNo 12 to 40 gives "12_40_" followed by the date, saved as
                // fmreceiptreport_12_40_<date>.xml.
                fileName = firstItem + "_" + lastItem + "_" + DateTime.Now.ToString("ddMMyyyy");
                 Serialize<FMReceiptData>(fMReceiptDataList, "fmreceiptreport_");
            }
            else
            {
                List<object> list = new List<object>();
                object listItem = null;
                foreach (object item in rows)
                {
                    listItem = item;
                    list.Add(listItem);
                }

                // Other rows are named by date alone, so a second export on the same day replaces
                // the first.
                fileName = DateTime.Now.ToString("ddMMyyyy");

                Serialize<object>(list, "xmlexportdata_");
            }
            
        }

        private void btnExportExcel_Click(object sender, RoutedEventArgs e)
        {
            // The workbook name is the current title plus the date; DataListToExcel is built on
            // the UI thread, before the worker starts.
            DataListToExcel dle = new DataListToExcel(this, getTitle());
            BackgroundWorker bw = new BackgroundWorker();
            bool success = false;
            string exception = "";
            NotificationWindow nw = new NotificationWindow(getTitle(), StringGenerator.translateString("#ExportationInProgress"));
            bw.DoWork += (o, a) => {
                try
                {
                    ItemCollection rows = getRows();
                    dle.export();
                    success = true;
                }
                catch (Exception ex)
                {
                    success = false;
                    // The message and stack trace are kept and shown by the completion handler,
                    // since the worker itself shows nothing.
                    exception = ex.Message + "\n" + ex.StackTrace;
                }
            };
            // Completion is raised back on the UI thread that started the worker, which is where
            // the notification window is closed and the result shown.
            bw.RunWorkerCompleted += (o, a) => {
                nw.Close();
                if (!success)
                    MessageBox.Show(StringGenerator.translateString("#unsuccess") + "\n" + exception, StringGenerator.translateString("#Exportation")
                        , MessageBoxButton.OK, MessageBoxImage.Error);
                else
                    MessageBox.Show(StringGenerator.translateString("#success"), StringGenerator.translateString("#Exportation"), MessageBoxButton.OK, MessageBoxImage.Information);
            };

            nw.Show();
            bw.RunWorkerAsync();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bool success = false;
            string exception = "";
            NotificationWindow nw = new NotificationWindow(getTitle(), StringGenerator.translateString("#ExportationInProgress"));
            bw.DoWork += (o, a) =>
            {
                try
                {
                    // Invoke is synchronous and runs exportXML on the UI thread, which owns the
                    // list's items. An exception thrown there comes back through Invoke into this
                    // catch.
                    Dispatcher.Invoke(new Action(() => exportXML(getRows())));
                    success = true;
                }
                catch (Exception ex)
                {
                    success = false;
                    exception = ex.Message + "\n" + ex.StackTrace;
                }
            };
            bw.RunWorkerCompleted += (o, a) =>
            {
                nw.Close();
                if (!success)
                    MessageBox.Show(StringGenerator.translateString("#unsuccess") + "\n" + exception, StringGenerator.translateString("#Exportation"), MessageBoxButton.OK, MessageBoxImage.Error);
                else
                    MessageBox.Show(StringGenerator.translateString("#success"), StringGenerator.translateString("#Exportation"), MessageBoxButton.OK, MessageBoxImage.Information);
            };

            nw.Show();

            bw.RunWorkerAsync();
        }

        public void setTitle(string title)
        {
            lblTitle.Content = title;
        }

        public string getTitle()
        {
            // The cast returns null if no title was set, and throws if Content holds a non-string.
            return (string)lblTitle.Content;
        }

        public List<string> getHeader()
        {
            return headerList;
        }

        /// <summary>
        /// Returns the list view's own Items collection, which is what the exporters read.
        /// </summary>
        public ItemCollection getRows()
        {
            return listData.Items;
        }

        public List<string> getBindingList()
        {
            return bindingList;
        }

    }
}
