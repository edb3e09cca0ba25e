// Stand-in for Microsoft.Office.Interop.Excel (Excel's COM automation; Excel cannot run here). Only the members
// ActionLib's ExcelBase calls: an Application with one workbook at a time, worksheets of cells held in memory,
// a cursor (ActiveCell) and ranges addressed as "A1" or by row/column. Save and SaveAs write the workbook to
// an .xlsx file through ClosedXML; Open reads one back.
using System;
using System.Collections.Generic;
using System.Reflection;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode { xlExclusive = 3, xlNoChange = 1, xlShared = 2 }

    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }

    public class Application
    {
        internal Range active;

        public Application() { Workbooks = new Workbooks(this); }

        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get; internal set; }
        public bool DisplayAlerts { get; set; }

        public Range ActiveCell { get { return active; } }

        public Range get_Range(object Cell1, object Cell2)
        {
            return ActiveWorkbook.ActiveSheet.RangeAt((string)Cell1);
        }

        public void Quit() { ActiveWorkbook = null; active = null; }
    }

    public class Workbooks
    {
        private readonly Application app;
        internal Workbooks(Application app) { this.app = app; }

        public Workbook Add(object Template)
        {
            Workbook wb = new Workbook(app, null);
            wb.Worksheets.AddSheet("Sheet1", app);
            return Activate(wb);
        }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Workbook wb = new Workbook(app, Filename);
            IXLCell active = null;
            using (XLWorkbook x = new XLWorkbook(Filename))
            {
                foreach (IXLWorksheet xs in x.Worksheets)
                {
                    Worksheet s = wb.Worksheets.AddSheet(xs.Name, app);
                    foreach (IXLCell c in xs.CellsUsed())
                        s.cells[Tuple.Create(c.Address.RowNumber, c.Address.ColumnNumber)] = c.GetString();
                    if (active == null) active = xs.ActiveCell;
                }
            }
            if (wb.Worksheets.Count == 0) wb.Worksheets.AddSheet("Sheet1", app);
            Activate(wb);
            // The cursor goes back to the cell that was selected when the file was saved.
            if (active != null)
                app.active = wb.ActiveSheet.Cell(active.Address.RowNumber, active.Address.ColumnNumber);
            return wb;
        }

        private Workbook Activate(Workbook wb)
        {
            app.ActiveWorkbook = wb;
            app.active = wb.ActiveSheet.Cell(1, 1);
            return wb;
        }
    }

    public class Workbook
    {
        private readonly Application app;
        private string path;

        internal Workbook(Application app, string path)
        {
            this.app = app;
            this.path = path;
            Worksheets = new Sheets(this);
        }

        public Sheets Worksheets { get; private set; }
        internal Worksheet ActiveSheet { get { return Worksheets.Count > 0 ? Worksheets.list[0] : null; } }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            path = (string)Filename;
            Save();
        }

        public void Save()
        {
            if (path == null) throw new InvalidOperationException("The workbook has no file name yet.");
            using (XLWorkbook x = new XLWorkbook())
            {
                foreach (Worksheet s in Worksheets.list)
                {
                    IXLWorksheet xs = x.Worksheets.Add(s.Name);
                    foreach (KeyValuePair<Tuple<int, int>, object> c in s.cells)
                    {
                        IXLCell cell = xs.Cell(c.Key.Item1, c.Key.Item2);
                        cell.Value = c.Value == null ? string.Empty : c.Value.ToString();
                        CellStyle st;
                        if (s.styles.TryGetValue(c.Key, out st))
                        {
                            if (st.Bold) cell.Style.Font.Bold = true;
                            if (st.Wrap) cell.Style.Alignment.WrapText = true;
                            if (st.Color.HasValue)  // Excel colours are 0xBBGGRR
                                cell.Style.Fill.BackgroundColor = XLColor.FromArgb(st.Color.Value & 0xFF, (st.Color.Value >> 8) & 0xFF, (st.Color.Value >> 16) & 0xFF);
                        }
                    }
                    foreach (KeyValuePair<int, double> w in s.widths) xs.Column(w.Key).Width = w.Value;
                    // Excel keeps the selected cell in the file; Open puts the cursor back there.
                    if (app.active != null && app.active.sheet == s)
                        xs.ActiveCell = xs.Cell(app.active.row, app.active.col);
                }
                x.SaveAs(path);
            }
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (app.ActiveWorkbook == this) app.Quit();
        }
    }

    public class Sheets
    {
        private readonly Workbook book;
        internal readonly List<Worksheet> list = new List<Worksheet>();
        internal Sheets(Workbook book) { this.book = book; }

        public int Count { get { return list.Count; } }

        /// <summary>Index is 1-based, as in Excel.</summary>
        public object get_Item(object Index) { return list[Convert.ToInt32(Index) - 1]; }

        internal Worksheet AddSheet(string name, Application app)
        {
            Worksheet s = new Worksheet(name, app);
            list.Add(s);
            return s;
        }
    }

    internal class CellStyle
    {
        public bool Bold;
        public bool Wrap;
        public int? Color;
    }

    public class Worksheet
    {
        internal readonly SortedDictionary<Tuple<int, int>, object> cells = new SortedDictionary<Tuple<int, int>, object>();
        internal readonly Dictionary<Tuple<int, int>, CellStyle> styles = new Dictionary<Tuple<int, int>, CellStyle>();
        internal readonly Dictionary<int, double> widths = new Dictionary<int, double>();

        internal readonly Application app;

        internal Worksheet(string name, Application app) { Name = name; this.app = app; }

        public string Name { get; set; }

        /// <summary>From A1 to the last row and column that hold a value (A1 alone on an empty sheet).</summary>
        public Range UsedRange
        {
            get
            {
                int rows = 1, cols = 1;
                foreach (Tuple<int, int> k in cells.Keys)
                {
                    rows = Math.Max(rows, k.Item1);
                    cols = Math.Max(cols, k.Item2);
                }
                return new Range(this, 1, 1, rows, cols);
            }
        }

        internal Range Cell(int row, int col) { return new Range(this, row, col, 1, 1); }

        /// <summary>An address such as "B1".</summary>
        internal Range RangeAt(string address)
        {
            int i = 0, col = 0;
            while (i < address.Length && char.IsLetter(address[i]))
                col = col * 26 + (char.ToUpperInvariant(address[i++]) - 'A' + 1);
            return Cell(int.Parse(address.Substring(i)), col);
        }

        internal CellStyle Style(int row, int col)
        {
            Tuple<int, int> k = Tuple.Create(row, col);
            CellStyle s;
            if (!styles.TryGetValue(k, out s)) styles[k] = s = new CellStyle();
            return s;
        }
    }

    /// <summary>A block of cells; value, format and style members act on its first cell.</summary>
    public class Range
    {
        internal readonly Worksheet sheet;
        internal readonly int row, col;
        private readonly int rowCount, colCount;
        private readonly bool countRows;

        internal Range(Worksheet sheet, int row, int col, int rowCount, int colCount, bool countRows = true)
        {
            this.sheet = sheet; this.row = row; this.col = col; this.rowCount = rowCount; this.colCount = colCount;
            this.countRows = countRows;
        }

        private Tuple<int, int> Key { get { return Tuple.Create(row, col); } }

        public object get_Value(object RangeValueDataType)
        {
            object v;
            return sheet.cells.TryGetValue(Key, out v) ? v : null;
        }

        public void set_Value(object RangeValueDataType, object value) { sheet.cells[Key] = value; }

        public object NumberFormat { get; set; }

        public object WrapText
        {
            get { return sheet.Style(row, col).Wrap; }
            set { sheet.Style(row, col).Wrap = Convert.ToBoolean(value); }
        }

        public object ColumnWidth
        {
            get { double w; return sheet.widths.TryGetValue(col, out w) ? w : 8.43; }
            set { sheet.widths[col] = Convert.ToDouble(value); }
        }

        public Interior Interior { get { return new Interior(sheet.Style(row, col)); } }
        public Font Font { get { return new Font(sheet.Style(row, col)); } }

        public Range Rows { get { return new Range(sheet, row, col, rowCount, colCount, true); } }
        public Range Columns { get { return new Range(sheet, row, col, rowCount, colCount, false); } }

        /// <summary>Rows.Count and Columns.Count give the row or the column count of the block.</summary>
        public int Count { get { return countRows ? rowCount : colCount; } }

        public Range Cells { get { return this; } }

        /// <summary>1-based, relative to the block's first cell.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return sheet.Cell(row + Convert.ToInt32(RowIndex) - 1, col + Convert.ToInt32(ColumnIndex) - 1); }
        }

        public Range get_Offset(object RowOffset, object ColumnOffset)
        {
            return sheet.Cell(row + Convert.ToInt32(RowOffset), col + Convert.ToInt32(ColumnOffset));
        }

        public object Select()
        {
            sheet.app.active = this;
            return true;
        }
    }

    public class Interior
    {
        private readonly CellStyle style;
        internal Interior(CellStyle style) { this.style = style; }
        public object Color { get { return style.Color; } set { style.Color = Convert.ToInt32(value); } }
    }

    public class Font
    {
        private readonly CellStyle style;
        internal Font(CellStyle style) { this.style = style; }
        public object Bold { get { return style.Bold; } set { style.Bold = Convert.ToBoolean(value); } }
    }
}
