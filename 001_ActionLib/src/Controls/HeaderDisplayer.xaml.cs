/*
 * An editable grid of header lines, each holding a text and a style option taken from a shared
 * options list. setData turns HeaderData entries into HeaderLine rows, appends one blank row for
 * new input and binds the rows to the grid. Committing an edit in the last row adds another blank
 * row until ROW_COUNT rows exist. Row headers show 1-based row numbers: they are set as each row
 * loads and renumbered whenever the grid's item view changes. HeaderLine implements
 * IEditableObject so the grid can roll back a cancelled row edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using Microsoft.Windows.Controls;

using ActionLib.Paramaters;
using JaltaNex;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using DataGrid = Microsoft.Windows.Controls.DataGrid;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridRowEventArgs = System.Windows.Controls.DataGridRowEventArgs;
using DataGridRowEditEndingEventArgs = System.Windows.Controls.DataGridRowEditEndingEventArgs;
using DataGridEditAction = System.Windows.Controls.DataGridEditAction;


namespace ActionLib.Controls
{
    /// <summary>
    /// Interaction logic for HeaderDisplayer.xaml
    /// </summary>
    public partial class HeaderDisplayer : UserControl
    {
        /// <summary>
        /// One grid row: the line text, plus the chosen style as both its text and its position in
        /// Options.
        /// </summary>
        public class HeaderLine : IEditableObject
        {
            private HeaderLine myCopy;

            static private List<string> _options = null;

            public string Line { get; set; }
            public string SelectedOptionText { get; set; }

            /// <summary>
            /// Built from IParamHeaderSetter.Options on first read and then cached in a static
            /// field for every HeaderLine, so later changes to that source are not picked up.
            /// </summary>
            public static List<string> Options
            {
                get
                {
                    if (_options == null)
                        _options = IParamHeaderSetter.Options.Select(o => o.text).ToList<string>();
                    return _options;
                }
            }

            public HeaderLine()
                : this("")
            { }

            public HeaderLine(string line)
            {
                this.Line = line;
                // New lines start on the first option; Options[0] throws if the options list is
                // empty.
                this.SelectedOptionText = Options[0];
                this.SelectedIndex = 0;
            }

            #region IEditableObject Members

            /// <summary>
            /// Snapshots only Line and SelectedOptionText into a reused copy, so CancelEdit
            /// restores those two values and leaves SelectedIndex as it is.
            /// </summary>
            public void BeginEdit()
            {
                if (myCopy == null)
                    myCopy = new HeaderLine();
                myCopy.Line = this.Line;
                myCopy.SelectedOptionText = this.SelectedOptionText;
            }

            /// <summary>
            /// Expects a prior BeginEdit, which is what fills myCopy.
            /// </summary>
            public void CancelEdit()
            {
                this.Line = myCopy.Line;
                this.SelectedOptionText = myCopy.SelectedOptionText;
            }

            public void EndEdit()
            {
                // Dropping the snapshot means the next BeginEdit creates a fresh copy.
                myCopy = null;
            }

            #endregion
 
            #region Helper Functions

            /// <summary>
            /// Uses String.Compare, which is culture-sensitive and case-sensitive. With no match,
            /// SelectedIndex falls back to 0 while SelectedOptionText keeps its earlier value.
            /// </summary>
            internal void setTextOption(string option)
            {
                SelectedIndex = 0;
                for (int i = 0; i < Options.Count; i++)
                {
                    if (String.Compare(option,Options[i])==0)
                    {
                        SelectedIndex = i;
                        SelectedOptionText = Options[i];
                        return;
                    }
                }
            }
            public int SelectedIndex { get; set; }
            #endregion
        }

        /// <summary>
        /// Copies the given rows and appends one blank HeaderLine as the input row, so 3 rows
        /// become 4 items. A null list gives an empty collection with no blank row.
        /// </summary>
        public class DataList : ObservableCollection<HeaderLine>
        {
            public DataList(List<HeaderLine> list)
            {
                if (list == null) return;
                for (int i = 0; i < list.Count; i++)
                {
                    this.Add(list[i]);
                }
                this.Add(new HeaderLine());
            }
        }

        /// <summary>
        /// Upper bound on how far committing edits can grow the list; 16 unless set by the
        /// constructor.
        /// </summary>
        public int ROW_COUNT;
        DataList bs;
        
        public DataList CurrentList
        {
            get { return this.bs; }
            set { this.bs = value; }
        }

        public String ReceiptHeader { get { return StringGenerator.translateString("#receiptheader"); ;  } }
        public String TextOptions { get { return StringGenerator.translateString("#style"); ; } }

        public HeaderDisplayer()
        {
            InitializeComponent();
            MyGrid.DataContext = this;
            // The grid's item view is watched so that rows shifted by inserts or removals get
            // renumbered.
            CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(MyGrid.Items);

            ((INotifyCollectionChanged)cv).CollectionChanged += new NotifyCollectionChangedEventHandler(DataGrid_CollectionChanged);
            this.ROW_COUNT = 16;
        }

        public HeaderDisplayer(int rowCount)
        {
            InitializeComponent();
            MyGrid.DataContext = this;
            CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(MyGrid.Items);

            ((INotifyCollectionChanged)cv).CollectionChanged += new NotifyCollectionChangedEventHandler(DataGrid_CollectionChanged);
            this.ROW_COUNT = rowCount;
        }


        void DataGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DataGrid dataGrid = this.MyGrid;
            for (int index = 0; index < dataGrid.Items.Count; index++)
            {
                // ContainerFromIndex returns null for rows that have not been generated yet; those
                // rows are numbered by MyGrid_LoadingRow when they load.
                DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
                if (row != null)
                    row.Header = index + 1;
            }
        }

        void MyGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is 0-based, so the first row shows "1".
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        internal void setData(List<HeaderData> list)
        {
            // A null list leaves the current rows and binding unchanged.
            if (list == null) return;
            List<HeaderLine> _list = new List<HeaderLine>();
            for (int i = 0; i < list.Count; i++)
            {
                HeaderLine hl = new HeaderLine(list[i].text);
                // The option is matched by its text; an unknown text selects index 0.
                hl.setTextOption(list[i].option.text);
                _list.Add(hl);
            }
            CurrentList = new DataList(_list);
            // The fresh DataList replaces the grid's source, which includes its trailing blank
            // row.
            MyGrid.ItemsSource = CurrentList;

        }

        internal void setData(List<HeaderData> list, int rowCount)
        {
            if (list == null) return;
            List<HeaderLine> _list = new List<HeaderLine>();
            for (int i = 0; i < list.Count; i++)
            {
                HeaderLine hl = new HeaderLine(list[i].text);
                hl.setTextOption(list[i].option.text);
                _list.Add(hl);
            }
            CurrentList = new DataList(_list);
            MyGrid.ItemsSource = CurrentList;

        }

        private void MyGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                // Adds a row only when the committed row is the last one and the list is still
                // below ROW_COUNT. For example, with ROW_COUNT 16 and 5 items, committing row
                // index 4 adds a sixth item. The blank row counts toward the limit.
                if (e.Row.GetIndex() == CurrentList.Count - 1 && CurrentList.Count < ROW_COUNT)
                    CurrentList.Add(new HeaderLine());
            }
        }
    }
}
