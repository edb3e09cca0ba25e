/*
 * Shows one column of orders in a WPF control, and adds a converter that decides an element's
 * visibility from configured settings. Orders pass through a waiting queue into a fixed set of
 * slot lists. Add puts an unknown order in pendingList, and that list's change handler moves the
 * queue head into the first slot list below the column's per-instance limit. When a slot list
 * loses an item, its handler pulls the next queued order into that same list, and each item added
 * to a slot list raises OrderDisplayed. Only the slot list at the configured InstanceIndex is
 * mirrored into AnimatedList.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Alridex.Messages.ORB;
using taldero.Module;

namespace Alridex.ORB.View.Column
{
    /// <summary>
    /// Interaction logic for ColumnView.xaml
    /// </summary>
    public partial class ColumnView : UserControl
    {
        /// <summary>
        /// Used by Add, Remove and RemoveOlder to write a debug line naming the column, display
        /// number and key.
        /// </summary>
        private readonly talderoModule log = new talderoModule(talderoModule.ModuleCode.VOCALORB);

        /// <summary>
        /// Raised once for each order that lands in any slot list. It carries the value ColumnIndex
        /// has at that moment.
        /// </summary>
        public event EventHandler<OrderDisplayedEventArgs> OrderDisplayed;


        private void RaiseOrderDisplayed(ORBMessage order)
        {
            if (OrderDisplayed != null)
            {
                OrderDisplayed(this, new OrderDisplayedEventArgs(ColumnIndex, order));
            }
        }

        #region Constructors

        public ColumnView()
        {
            InitializeComponent();


            // The alternate-language area is shown only when the setting is exactly "true" and a
            // single column is configured. Any other value, including "both", leaves it hidden.
            bool showingAlternate = ORBSettings.Current.DisplayAlternateLanguage.Equals("true") && ORBSettings.Current.Columns.Count == 1;

            // Refresh later looks up OrderSeparatorPath with FindResource, which also searches
            // these merged dictionaries.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = ORBSettings.Current.StylesUri });

            pendingList.CollectionChanged += new NotifyCollectionChangedEventHandler(pendingList_CollectionChanged);

            // The field initializer created the array with Instances null entries, so each slot
            // list is created and hooked up here before anything can be added.
            for (int i = 0; i < orbInstanceList.Length; i++)
            {
                orbInstanceList[i] = new ObservableCollection<ORBMessage>();
                orbInstanceList[i].CollectionChanged += new NotifyCollectionChangedEventHandler(instanceList_CollectionChanged);
            }

            // This slot list gets a second handler so its changes are mirrored into AnimatedList.
            // InstanceIndex must be below Instances, or the array access throws.
            orbInstanceList[ORBSettings.Current.InstanceIndex].CollectionChanged += new NotifyCollectionChangedEventHandler(SynchronizeAnimatedList);

            // Layout is done at load time rather than in the constructor, so it uses the
            // ColumnIndex that is set by then. Only columns after the first show a separator.
            this.Loaded += (sender, e) =>
                           {
                               #region Attribute settings

                               Separator.Visibility = ColumnIndex > 0 ? Visibility.Visible : Visibility.Collapsed;
                               SeparatorBorder.Visibility = ColumnIndex > 0 ? Visibility.Visible : Visibility.Collapsed;

                               Thickness leftMargin, rightMargin, alternateMargin;
                                    
                                   // The choice between large and compact layout counts the
                                   // columns in the content schedule, while showingAlternate and
                                   // the width below count ORBSettings columns.
                                   if (MainWindow.Current.resourceManager.ContentSchedule.Columns.Count > 1)
                                   {
                                       txtInstructionArea.FontSize = 50;
                                       leftMargin = new Thickness(26, 0, 0, 10);
                                       rightMargin = new Thickness(0, 0, 26, 10);
                                       alternateMargin = new Thickness(26, 10, 0, 0);
                                   }
                                   else
                                   {
                                       txtInstructionArea.FontSize = 64;
                                       leftMargin = new Thickness(26, 14, 0, 11);
                                       rightMargin = new Thickness(0, 14, 26, 11);
                                       alternateMargin = new Thickness(26, 11, 0, 14);
                                   }
                               
                               txtInstructionAreaAlternate.FontSize = txtInstructionArea.FontSize;
                               txtAlternateLanguageHeader.FontSize = txtInstructionArea.FontSize;

                               // With the alternate area shown, the main area sits on the right
                               // and keeps its 26-unit gap on the right side.
                               InstructionAreaCanvas.Margin = showingAlternate ? rightMargin : leftMargin;
                               InstructionAreaCanvasAlternate.Margin = alternateMargin;



                               // A value of "both" shows only the alternate header. For "ar" the
                               // header is right-aligned and flows right to left.
                               if (ORBSettings.Current.DisplayAlternateLanguage.Equals("both"))
                               {
                                   rctAlternateLanguageHeader.Visibility = Visibility.Visible;
                                   AlternateLanguageHeaderCanvas.Visibility = Visibility.Visible;

                                   if (ORBSettings.Current.AlternativeLanguage.Equals("ar"))
                                   {
                                       AlternateLanguageHeaderCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                                       txtAlternateLanguageHeader.FlowDirection = FlowDirection.RightToLeft;
                                       AlternateLanguageHeaderCanvas.Margin = rightMargin;
                                   }
                                   else
                                   {
                                       AlternateLanguageHeaderCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                       txtAlternateLanguageHeader.FlowDirection = FlowDirection.LeftToRight;
                                       AlternateLanguageHeaderCanvas.Margin = leftMargin;
                                   }
                               }
                                   
                               

                                // This uses integer division and skips a zero count. For example,
                                // 3 columns give 768 / 3 = 256.
                                if(ORBSettings.Current.Columns.Count > 0)
                                   resizeWidth(768 / ORBSettings.Current.Columns.Count);
                               #endregion
                           };

            // AnimatedList gets references to this control's borders.
            AnimatedList._TopBorder = TopBorder;
            AnimatedList._BottomBorder = BottomBorder;

            // Done in the constructor with the showingAlternate value computed above. The Loaded
            // handler later adjusts margins to match.
            if (showingAlternate)
                InstructionAreaCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            else
            {
                rctInstructionAreaAlternate.Visibility = Visibility.Hidden;
                InstructionAreaCanvasAlternate.Visibility = Visibility.Hidden;
                InstructionAreaCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
        }

        private void resizeWidth(int width)
        {
            grdColumn.Width = width;
            SetIntructionAreaWidth(width);
        }

        public void SetIntructionAreaWidth(int Width)
        {
            // Each area fills the column width minus its own margins, which Loaded sets before
            // calling resizeWidth. For example, width 384 with leftMargin (26, 0) gives 358.
            InstructionAreaCanvas.Width = Width - InstructionAreaCanvas.Margin.Left - InstructionAreaCanvas.Margin.Right;
            InstructionAreaCanvasAlternate.Width = Width - InstructionAreaCanvasAlternate.Margin.Left - InstructionAreaCanvasAlternate.Margin.Right;
            AlternateLanguageHeaderCanvas.Width = Width - AlternateLanguageHeaderCanvas.Margin.Left - AlternateLanguageHeaderCanvas.Margin.Right;
        }

        #endregion

        /// <summary>
        /// Orders wait here when every slot list is full. Index 0 is always the next order to be
        /// moved into a slot list.
        /// </summary>
        private ObservableCollection<ORBMessage> pendingList = new ObservableCollection<ORBMessage>();


        /// <summary>
        /// One slot list per configured instance. Each can hold up to the column's
        /// OrdersPerInstance orders before pendingList starts to grow.
        /// </summary>
        ObservableCollection<ORBMessage>[] orbInstanceList = new ObservableCollection<ORBMessage>[ORBSettings.Current.Instances];
        public IEnumerable<ORBMessage> Orders
        {
            get
            {
                // Union also drops duplicates under ORBMessage's default equality. An order moved
                // by the deferred refill appears in no list until that dispatcher call runs.
                return orbInstanceList.SelectMany(o => o).Union(pendingList);
            }
            
        }

        #region Properties
        #region Dependency Properties
        public static readonly DependencyProperty ColumnIndexProperty = DependencyProperty.Register("ColumnIndex", typeof(int), typeof(ColumnView), new PropertyMetadata(0));
        public int ColumnIndex
        {
            get { return (int)GetValue(ColumnIndexProperty); }
            set { SetValue(ColumnIndexProperty, value); }
        }


        public static readonly DependencyProperty OrderStatusProperty = DependencyProperty.Register("OrderStatus", typeof(string), typeof(ColumnView), new PropertyMetadata("SERVED"));
        /// <summary>
        /// This is filled only when the OrderStatus setter below runs. A binding or XAML that sets
        /// the dependency property goes through SetValue directly and leaves it unchanged.
        /// </summary>
        public string[] OrderStatusList
        {
            get;
            set;
        }
        public string OrderStatus
        {
            get
            { return (string)GetValue(OrderStatusProperty); }
            set
            {
                SetValue(OrderStatusProperty, value);
                // Splits on '|', so "SERVED|READY" gives two entries.
                OrderStatusList = value.Split('|');
            }
        }

        public static readonly DependencyProperty InstructionAreaTextProperty = DependencyProperty.Register("InstructionAreaText", typeof(string), typeof(ColumnView), new PropertyMetadata("Column"));
        public string InstructionAreaText
        {
            get { return (string)GetValue(InstructionAreaTextProperty); }
            set { SetValue(InstructionAreaTextProperty, value); }
        }

        public static readonly DependencyProperty ColumnAlternateHeaderTextProperty = DependencyProperty.Register("ColumnAlternateHeaderText", typeof(string), typeof(ColumnView), new PropertyMetadata("Column"));
        public string ColumnAlternateHeaderText
        {
            get { return (string)GetValue(ColumnAlternateHeaderTextProperty); }
            set { SetValue(ColumnAlternateHeaderTextProperty, value); }
        }

        public static readonly DependencyProperty InstructionAreaAlternateTextProperty = DependencyProperty.Register("InstructionAreaAlternateText", typeof(string), typeof(ColumnView), new PropertyMetadata("Column"));
        public string InstructionAreaAlternateText
        {
            get { return (string)GetValue(InstructionAreaAlternateTextProperty); }
            set { SetValue(InstructionAreaAlternateTextProperty, value); }
        }


        public static readonly DependencyProperty DoubleColumnProperty = DependencyProperty.Register("DoubleColumn", typeof(bool), typeof(ColumnView), new PropertyMetadata(false));

        public bool DoubleColumn
        {
            get { return (bool)GetValue(DoubleColumnProperty); }
            set { SetValue(DoubleColumnProperty, value); }
        }
        #endregion Dependency Properties
        #endregion

        #region Public Methods

        public void Refresh()
        {
            // Re-fetching the style picks up the separator style from the merged dictionaries, and
            // InvalidateMeasure asks for a new layout pass.
            Separator.Style = FindResource("OrderSeparatorPath") as Style;
            InvalidateMeasure();
        }

        public void Add(ORBMessage order)
        {
            if (order == null)
                return;

            log.Debug(string.Format("Add - Column: {0} - Order number: {1} OrderKey: {2}", ColumnIndex, order.DisplayOrderNumber, order.OrderKey));


            // Matching is by OrderKey. A known order is replaced in place, which raises Replace
            // and leaves the order's position unchanged.
            int i;

            // Refresh Status
            foreach (var orbInstance in orbInstanceList)
            {
                for (i = 0; i < orbInstance.Count; i++)
                {
                    if (orbInstance[i].OrderKey == order.OrderKey)
                    {
                        orbInstance[i] = order;
                        return;
                    }
                }
            }

            // Refresh pending list
            for (i = 0; i < pendingList.Count; i++)
            {
                if (pendingList[i].OrderKey == order.OrderKey)
                {
                    pendingList[i] = order;
                    return;
                }
            }

            // Adding to pendingList triggers its handler. That handler moves the oldest queued
            // order into a slot list if one has room, so the new order may not stay here.
            pendingList.Add(order);

        }

        public void Remove(ORBMessage message)
        {
            if (message == null)
                return;

            Remove(message.DisplayOrderNumber, message.OrderKey);
        }

        public void Remove(string displayOrderNumber, string orderKey)
        {
            log.Debug(string.Format("Remove - Column: {0} - Order number: {1} OrderKey: {2}", ColumnIndex, displayOrderNumber, orderKey));

            // FirstOrDefault gives null when no order matches, and removing null then finds
            // nothing to remove. A removal from a slot list triggers the refill from pendingList.
            pendingList.Remove(pendingList.FirstOrDefault(o => o.OrderKey == orderKey));

            foreach (var orbInstance in orbInstanceList)
                orbInstance.Remove(orbInstance.FirstOrDefault(o => o.OrderKey == orderKey));
        }

        public void RemoveOlder(ORBMessage order)
        {
            if (order == null)
                return;

            log.Debug(string.Format("RemoveOlder - Column: {0} - Order number: {1} - OrderKey: {2}", ColumnIndex, order.DisplayOrderNumber, order.OrderKey));


            // Slot lists are searched before pendingList, and the first order with a matching key
            // is compared.
            ORBMessage message = null;
            foreach (var orbInstance in orbInstanceList)
            {
                message = orbInstance.FirstOrDefault(o => o.OrderKey == order.OrderKey);
                if (message != null)
                    break;
            }

            if (message == null)
            {
                message = pendingList.FirstOrDefault(o => o.OrderKey == order.OrderKey);
            }



            // The stored order is dropped only when the incoming one has a later SendTime. The
            // incoming order itself is not added.
            if (message != null && message.SendTime < order.SendTime)
            {
                Remove(order);
            }
        }
        #endregion

        #region Private Methods
        #region Event Listener
        private void instanceList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (ORBMessage o in e.NewItems)
                    {
                        RaiseOrderDisplayed(o);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:

                    foreach (var obj in e.OldItems)
                    {
                        // For each removed item, one queued order refills this same slot list, so
                        // the list returns to its earlier count while the queue lasts.
                        if (pendingList.Count > 0)
                        {
                            var instanceList = sender as ObservableCollection<ORBMessage>;

                            var orderToDisplay = pendingList[0];
                            pendingList.RemoveAt(0);
                            // The add is posted to the dispatcher rather than done here, so the
                            // slot list is not changed while its own CollectionChanged handlers
                            // are still running. The order has already left pendingList by then.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                instanceList.Add(orderToDisplay);
                            }), DispatcherPriority.Send);
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    break;
            }
        }

        private void SynchronizeAnimatedList(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (ORBMessage o in e.NewItems)
                    {
                        // Each displayed item keeps the order as DataContext and uses OrderKey as
                        // its Id, which the Remove branch matches on.
                        AnimatedList.Add(new OrderItemView(o.DisplayOrderNumber, o.OrderKey) { DataContext = o });
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:

                    foreach (ORBMessage o in e.OldItems)
                    {
                        // Replace events are not mirrored, so an order replaced in place by Add
                        // keeps its existing item here.
                        AnimatedList.Remove(AnimatedList.DisplayedItems.FirstOrDefault(obj => obj.Id == o.OrderKey));
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    break;
            }
        }

        private void pendingList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ORBMessage o;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ObservableCollection<ORBMessage> orbInstance in orbInstanceList)
                    {
                        // Slot lists are filled in array order. With a limit of 4 and two
                        // instances, orders 1 to 4 go to the first list, 5 to 8 to the second, and
                        // the ninth stays queued.
                        if (orbInstance.Count < ORBSettings.Current.Columns[ColumnIndex].OrdersPerInstance)
                        {
                            o = pendingList[0];
                            pendingList.RemoveAt(0);
                            // Each addition moves at most one order, the queue head, and then the
                            // method returns.
                            orbInstance.Add(o);
                            return;
                        }
                    }
                    
                    break;
                case NotifyCollectionChangedAction.Remove:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion

        
        /// <summary>
        /// Passed with OrderDisplayed to identify the column and the order that was just put into a
        /// slot list.
        /// </summary>
        public class OrderDisplayedEventArgs : EventArgs
        {
            public OrderDisplayedEventArgs(int columnIndex, ORBMessage order)
            {
                ColumnIndex = columnIndex;
                Order = order;
            }

            public int ColumnIndex { get; set; }
            public ORBMessage Order { get; set; }
        }
    }

    /// <summary>
    /// Visible only when exactly two values are bound, the first is a string different from
    /// GalveRelCounterAssembly, and the second is a string array containing it. Any cast or lookup
    /// failure leaves the result Collapsed.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class GalveRelVisibilityConverter : IMultiValueConverter
    {
        private readonly talderoModule log = new talderoModule(talderoModule.ModuleCode.VOCALORB);
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility result = Visibility.Collapsed;
            try
            {
                // The cast makes != compare string contents. A null or wrongly typed values[1]
                // throws and is caught below.
                if ((values.Count() == 2) && (ORBSettings.Current.GalveRelCounterAssembly != (string)values[0]) && ((string[])values[1]).Contains(ORBSettings.Current.GalveRelCounterAssembly))
                {
                    result = Visibility.Visible;
                }
            }
            catch
            {
                //Nothing to do
            }

            return result;
        }

        /// <summary>
        /// Supports one-way binding only. A write-back is logged and then rejected with
        /// NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            log.Error("ConvertBack function Not Implemented");
            throw new NotSupportedException();
        }
    }
}
