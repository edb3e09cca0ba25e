/*
 * A WPF user control that lists checkable items, each holding display text and an integer value,
 * and reports the sum of the checked values as a string. The list comes from an
 * ObservableCollection given to the constructor or to changeList. The constructor sets DataContext
 * to the control itself, and changeList also assigns the list to CheckBoxLB.ItemsSource. Checked
 * and unchecked events from the item checkboxes are passed on through two public events, which
 * callers can join directly or through the Add methods.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System;
using System.Linq;

namespace ActionLib.Controls
{
    /// <summary>
    /// Interaction logic for CheckBoxList.xaml
    /// </summary>
    public partial class CheckBoxList : UserControl
    {
        /// <summary>
        /// Item model whose IsChecked starts false; its properties raise no change notifications,
        /// so code changes to them don't refresh the display.
        /// </summary>
        public class BoolStringClass
        {
            string _text;
            public string TheText
            {
                get { return _text; }
                set { _text = value; }
            }
            int _value;
            public int TheValue
            {
                get { return _value; }
                set { _value = value; }
            }

            bool _IsChecked = false;
            public bool IsChecked
            {
                get { return _IsChecked; }
                set
                {
                    _IsChecked = value;
                }
            }
        }

        public CheckBoxList()
        {

            InitializeComponent();
        }

        public CheckBoxList(ObservableCollection<BoolStringClass> list)
        {
            this.InitializeComponent();
            this.DataContext = this;
            TheList = list;
        }

        /// <summary>
        /// Binds the list straight to CheckBoxLB.ItemsSource, so the list box shows it whatever the
        /// XAML binding holds.
        /// </summary>
        public void changeList(ObservableCollection<BoolStringClass> list)
        {
            TheList = list;
            this.DataContext = this;
            CheckBoxLB.ItemsSource = list;
        }


        ObservableCollection<BoolStringClass> _TheList;
        public ObservableCollection<BoolStringClass> TheList
        {
            get { return _TheList; }
            set { _TheList = value; }
        }


        /// <summary>
        /// Adds up TheValue of the checked items, so checked values 1, 4 and 8 give "13" and no
        /// checked items give "0"; throws if TheList was never set.
        /// </summary>
        public String getSelectedItemValues()
        {

            int total = 0;
            List<int> theTotals = TheList.Where(i => i.IsChecked).Select(i => i.TheValue).ToList();

            foreach (int val in theTotals)
                total += int.Parse(val.ToString());


            var values = Convert.ToString(total);

            return values;
        }

        /// <summary>
        /// Passes the original sender on to subscribers and does nothing when there are none.
        /// </summary>
        private void CheckBoxZoneChecked(object sender, RoutedEventArgs e)
        {
            CheckBoxZone_Checked?.Invoke(sender, e);
        }

        private void CheckBoxZoneUnchecked(object sender, RoutedEventArgs e)
        {
            CheckBoxZone_Unchecked?.Invoke(sender, e);
        }

        public event RoutedEventHandler CheckBoxZone_Checked;
        public event RoutedEventHandler CheckBoxZone_Unchecked;

        public void AddCheckBoxChecked(RoutedEventHandler eventHandler)
        {
            this.CheckBoxZone_Checked += new RoutedEventHandler(eventHandler);
        }

        public void AddCheckBoxUnchecked(RoutedEventHandler eventHandler)
        {
            this.CheckBoxZone_Unchecked += new RoutedEventHandler(eventHandler);
        }
    }
}
