/*
 * Shows a column of order items on a canvas and animates every change. Add and Remove only queue
 * items. UpdateAnimatingCanvas applies one queued change at a time, removals first, and the
 * isProcessing flag holds back further changes until the running animation's completion handler
 * clears it and pulls the next one. The last child is the foreground item, sized to
 * ForegroundItemHeight, while earlier children are shrunk to BackgroundItemHeight. In
 * double-column mode, children beyond half of OrdersPerInstance sit in the right half. When both
 * queues are empty, the borders are updated and AllAnimationsComplete is raised.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Media;
using Alridex.Utils;
using taldero.Module;
using Alridex.Resource;

namespace Alridex.ORB.View.Column
{
    public partial class AnimatedList : UserControl
    {
        readonly private taldero.Module.talderoModule log = new talderoModule(talderoModule.ModuleCode.orb);

        public static readonly DependencyProperty DoubleColumnProperty = DependencyProperty.Register("DoubleColumn", typeof(bool), typeof(AnimatedList),new UIPropertyMetadata(false));

        private Queue<OrderItemView> itemsToAdd = new Queue<OrderItemView>();
        /// <summary>
        /// Pending changes not yet applied to the canvas; DisplayedItems combines them with the
        /// canvas children.
        /// </summary>
        private Queue<OrderItemView> itemsToRemove = new Queue<OrderItemView>();

        /// <summary>
        /// True while a queued change is animating; only UpdateAnimatingCanvas and its completion
        /// handler set or clear it.
        /// </summary>
        private volatile bool isProcessing = false;

        /// <summary>
        /// Template that is cloned for each move. When it is null, items are placed at once instead
        /// of animated.
        /// </summary>
        private ElasticDoubleAnimation animatedListAnimation;
        public static readonly DependencyProperty ColumnIndexProperty = DependencyProperty.Register("ColumnIndex", typeof(int), typeof(AnimatedList), new PropertyMetadata(0));

        /// <summary>
        /// Both borders are assigned from outside. They must be set before any removal or
        /// completion runs, since those paths set their Visibility.
        /// </summary>
        public System.Windows.Shapes.Path _TopBorder;
        public System.Windows.Shapes.Path _BottomBorder;

        public event EventHandler AllAnimationsComplete;


        public bool DoubleColumn
        {
            get { return (bool)GetValue(DoubleColumnProperty); }
            set { SetValue(DoubleColumnProperty, value); }
        }

        public AnimatedList() {
            InitializeComponent();

            if (ORBSettings.Current != null)
            {
                // Merged before the lookup below, so a storyboard defined in the configured styles
                // can be found.
                Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = ORBSettings.Current.StylesUri });
            }

            // FindResource throws when the key is missing, so null here means the resource is not
            // a Storyboard.
            Storyboard animatedListsStoryboard = FindResource("AnimatedListAnimation") as Storyboard;

            if (animatedListsStoryboard != null)
            {
                animatedListAnimation = animatedListsStoryboard.Children.OfType<ElasticDoubleAnimation>().FirstOrDefault(); 
            }
        }

        #region properties

        /// <summary>
        /// Y offset where the first item of each half is placed; every computed position builds on
        /// top of it.
        /// </summary>
        public double DefaultHeightSoFar { get; set; }

        public IEnumerable<OrderItemView> DisplayedItems
        {
            get
            {
                // Pending adds count as shown and pending removals count as gone; Union also drops
                // duplicates.
                return AnimatingCanvas.Children.OfType<OrderItemView>().Union(itemsToAdd).Except(itemsToRemove);
            }
        }

        #endregion


        #region Adding/Removing/Updating 

        public int ColumnIndex
        {
            get { return (int)GetValue(ColumnIndexProperty); }
            set { SetValue(ColumnIndexProperty, value); }
        }

        public void Add(OrderItemView item)
        {
            if (item == null) return;

            // Duplicates are detected only among pending adds, by Id. An item with the same Id
            // already on the canvas is not checked here.
            if (itemsToAdd.FirstOrDefault(o => o.Id == item.Id) != null) return;
            
            log.Debug(string.Format("AnimatedList - Add - OrderNumber: {0} - ColumnIndex: {1}", item.Id, ColumnIndex));

            item.SetBinding(OrderItemView.ColumnIndexProperty, new Binding("ColumnIndex") { Source = this });
            item.HorizontalAlignment = HorizontalAlignment.Stretch;
            // The width is fixed from ActualWidth at the moment of the call, halved in
            // double-column mode.
            item.Width = DoubleColumn ? ActualWidth/2 : ActualWidth;
            itemsToAdd.Enqueue(item);

            UpdateAnimatingCanvas();
        }

        public void Remove(OrderItemView item)
        {
            if (item == null) return;

            log.Debug(string.Format("AnimatedList - Remove - OrderNumber: {0} - OrderKey: {1} - ColumnIndex: {2}",item.InternalOrderNumber, item.Id, ColumnIndex));
            
            itemsToRemove.Enqueue(item);

            UpdateAnimatingCanvas();
        }

        private void UpdateAnimatingCanvas()
        {
            // When Add or Remove is called during an animation, its item just stays queued; the
            // completion handler picks it up later.
            if (isProcessing) return;

            isProcessing = true;

            // Runs when the started animation finishes: it reopens the gate and processes the next
            // queued change.
            EventHandler animationCompleteHandler = ((sender, e) =>
            {
                isProcessing = false;
                UpdateAnimatingCanvas();
            });

            bool updatedCanvas = false;

            // Removals come before adds. With one remove and two adds queued, the remove runs
            // first, then the adds in arrival order.
            if(itemsToRemove.Count>0)
            {
                updatedCanvas = RemoveFromCanvas(itemsToRemove.Dequeue(), animationCompleteHandler);
            }
            else if(itemsToAdd.Count>0)
            {
                updatedCanvas = AddToCanvas(itemsToAdd.Dequeue(), animationCompleteHandler);
            }

            // No animation was started, so nothing will call the handler. The loop therefore
            // continues here synchronously, or ends by raising AllAnimationsComplete.
            if (!updatedCanvas)
            {
                isProcessing = false;
                if (itemsToAdd.Count > 0 || itemsToRemove.Count > 0)
                {
                    UpdateAnimatingCanvas();
                }
                else
                {
                    RaiseAllAnimationsComplete();
                }
            }

        }

        /// <summary>
        /// Adds an item to the end of the animating canvas
        /// </summary>
        /// <param name="item">the item to add</param>
        private bool AddToCanvas(OrderItemView item, EventHandler animationCompletedHandler)
        {
            if (item == null) return false;

            log.Debug(string.Format("AnimatedList - AddToCanvas - OrderNumber: {0} - OrderKey: {1} - ColumnIndex: {2}", item.InternalOrderNumber, item.Id, ColumnIndex));

            OrderItemView foregroundOrderListItem = null;

            // The left margin is 26 when both heights match and 12 otherwise. The current
            // foreground item gets 26 below, once it becomes a background item.
            if (ORBSettings.Current.Columns[ColumnIndex].BackgroundItemHeight == ORBSettings.Current.Columns[ColumnIndex].ForegroundItemHeight)
            {
                item.ViewBox.Margin = new Thickness(26, 0, 0, 0);
            }
            else
            {
                item.ViewBox.Margin = new Thickness(12, 0, 0, 0);
            }

            // The previous last child becomes a background item. The new item stays hidden until
            // that child has shrunk.
            if (AnimatingCanvas.Children.Count > 0)
            {
                foregroundOrderListItem = AnimatingCanvas.Children[AnimatingCanvas.Children.Count - 1] as OrderItemView;
                item.Visibility = Visibility.Hidden;

                foregroundOrderListItem.ViewBox.Margin = new Thickness(26, 0, 0, 0);
            }

            AnimatingCanvas.Children.Add(item);

            item.RenderTransformOrigin = new Point(0, 0.5);
            TransformGroup combined = new TransformGroup();
            combined.Children.Add(new ScaleTransform());

            TranslateTransform translateTransform = new TranslateTransform();
            combined.Children.Add(translateTransform);

            item.RenderTransform = combined;
            
            //if it's a double column, move the item to the right column
            if (DoubleColumn && AnimatingCanvas.Children.Count > ORBSettings.Current.Columns[ColumnIndex].OrdersPerInstance / 2)
            {
                // Children.Count already includes the new item. With OrdersPerInstance 6 (half 3),
                // the fourth item and later ones go to the right half. Integer division makes half
                // of 5 equal 2.
                translateTransform.X = ActualWidth / 2;
            }

            // Without a template the item is placed directly. If a previous item must shrink, that
            // height animation's completion drives the queue. Otherwise false lets
            // UpdateAnimatingCanvas continue at once.
            if(animatedListAnimation==null)
            {
                translateTransform.Y = GetCurrentYPosition();
                item.Visibility = Visibility.Visible;
                if(foregroundOrderListItem!=null)
                {
                    foregroundOrderListItem.UpdateHeightAnimation(ORBSettings.Current.Columns[ColumnIndex].BackgroundItemHeight, animationCompletedHandler);
                    return true;
                }
                return false;
            }
            // Cloned so each item gets its own Completed handlers and its own To value.
            ElasticDoubleAnimation animation = animatedListAnimation.Clone() as ElasticDoubleAnimation;

            animation.Completed += animationCompletedHandler;

            //making the item visible after the animation
            animation.Completed += new EventHandler((sender, e) => { item.OrderListItemBorder.Visibility = Visibility.Visible; });

            if (foregroundOrderListItem != null)
            {
                // The slide starts only after the previous item has shrunk, and its target is
                // computed at that point from the current children.
                foregroundOrderListItem.UpdateHeightAnimation(ORBSettings.Current.Columns[ColumnIndex].BackgroundItemHeight, (s, a) =>
                {
                    //positioning to the top of the newly added item
                    animation.To = GetCurrentYPosition();

                    //making it visible at the top of the canvas while resizing the item
                    item.Visibility = Visibility.Visible;

                    translateTransform.BeginAnimation(TranslateTransform.YProperty, animation);
                });
            }
            else
            {
                //positioning to the top of the newly added item
                animation.To = GetCurrentYPosition();
                translateTransform.BeginAnimation(TranslateTransform.YProperty, animation);
            }

            return true;
        }

        /// <summary>
        /// Returns the Y for the last child: DefaultHeightSoFar plus the DesiredSize heights of the
        /// children before it in the same half. With half 3 and five children, the last child sits
        /// at DefaultHeightSoFar plus the height of child 3.
        /// </summary>
        private double GetCurrentYPosition()
        {
            double newPositionY = DefaultHeightSoFar;

            if (DoubleColumn && AnimatingCanvas.Children.Count > ORBSettings.Current.Columns[ColumnIndex].OrdersPerInstance / 2)
            {
                for (int i = ORBSettings.Current.Columns[ColumnIndex].OrdersPerInstance / 2; i < AnimatingCanvas.Children.Count - 1; i++)
                {            
                    newPositionY += AnimatingCanvas.Children[i].DesiredSize.Height;                 
                } 
            }
            else
            {
                for (int i = 0; i < AnimatingCanvas.Children.Count - 1; i++)
                {
                    newPositionY += AnimatingCanvas.Children[i].DesiredSize.Height;
                }
            }

            return newPositionY;
        }

        private bool RemoveFromCanvas(OrderItemView item, EventHandler animationCompletedHandler)
        {
            if (item == null) return false;

            log.Debug(string.Format("AnimatedList - RemoveFromCanvas - OrderNumber: {0} - OrderKey: {1} - ColumnIndex: {2}", item.InternalOrderNumber, item.Id, ColumnIndex));

            // An item still waiting to be added is dropped from the queue instead of animated.
            // False is returned so the next change runs at once.
            if (itemsToAdd.Contains(item))
            {
                //if the order being added is the first order to be added, don't even try to add it
                if (itemsToAdd.Peek() == item)
                {
                    itemsToAdd.Dequeue();
                    return false;
                }

                var firstOrder = itemsToAdd.Peek();
                // Turns the queue one full round, dropping the item on the way and keeping the
                // others in order. For [A,B,C], removing B gives [C,A], and the loop stops at
                // [A,C] once A is back in front.
                do
                {
                    //moving the order to the back of the line
                    itemsToAdd.Enqueue(itemsToAdd.Dequeue());

                    //remove the order being removed when we get to it
                    if (itemsToAdd.Peek() == item) itemsToAdd.Dequeue();

                } while (firstOrder != itemsToAdd.Peek());

                return false;
            }

            // An item not on the canvas gives -1. Every remaining child is then re-positioned
            // below, and on an empty canvas both borders are also hidden.
            int itemIndex = AnimatingCanvas.Children.IndexOf(item);
            OrderItemView newForegroundOrderListItem = null;

            // Removing the last child promotes the one before it to foreground. Removing the only
            // child hides both borders.
            if (itemIndex == AnimatingCanvas.Children.Count - 1)
            {
                if (AnimatingCanvas.Children.Count > 1)
                {
                    newForegroundOrderListItem = AnimatingCanvas.Children[AnimatingCanvas.Children.Count - 2] as OrderItemView;
                }
                else
                {
                    _BottomBorder.Visibility = _TopBorder.Visibility = Visibility.Hidden;
                }
            }

            AnimatingCanvas.Children.Remove(item);

            // Positions are rebuilt from the top: each child's Y is DefaultHeightSoFar plus the
            // heights of the children before it in its half.
            double currYPosition = DefaultHeightSoFar;

            AnimationJoin animationTimelines = new AnimationJoin();

            for (int i = 0; i < AnimatingCanvas.Children.Count; i++)
            {
                UIElement child = AnimatingCanvas.Children[i];
                // The right half starts again at DefaultHeightSoFar.
                if (DoubleColumn && i == ORBSettings.Current.Columns[ColumnIndex].OrdersPerInstance / 2) currYPosition = DefaultHeightSoFar;

                //only animate elements after the removed order
                if (i >= itemIndex)
                {
                    //get transform group (contains resize transform from above)
                    TransformGroup transformGroup = child.RenderTransform as TransformGroup;

                    // Children without a TransformGroup or TranslateTransform are not moved, but
                    // their height still counts.
                    if (transformGroup == null)
                    {
                        currYPosition += child.DesiredSize.Height;
                        continue;
                    }

                    TranslateTransform translateTransform = transformGroup.Children.OfType<TranslateTransform>().FirstOrDefault();

                    if (translateTransform == null)
                    {
                        currYPosition += child.DesiredSize.Height;
                        continue;
                    }

                    // X is reset as well, since a child can change halves when an earlier child is
                    // removed.
                    translateTransform.X = (DoubleColumn && i >= ORBSettings.Current.Columns[ColumnIndex].OrdersPerInstance / 2) ? ActualWidth / 2 : 0;
                                        
                    if(animatedListAnimation==null)
                    {
                        translateTransform.Y = currYPosition;                        
                    }
                    else
                    {
                        ElasticDoubleAnimation animation = animatedListAnimation.Clone() as ElasticDoubleAnimation;
                        animation.To = currYPosition;

                        // Each move joins animationTimelines, so the queue advances only after all
                        // of them finish.
                        animationTimelines.Add(animation);

                        translateTransform.BeginAnimation(TranslateTransform.YProperty, animation);
                    }
                }

                currYPosition += child.DesiredSize.Height;

            }

            //resize the last item in the list since it will become the base column item for its column
            if (newForegroundOrderListItem != null)
            {
                animationTimelines.Add(newForegroundOrderListItem.UpdateHeightAnimation(ORBSettings.Current.Columns[ColumnIndex].ForegroundItemHeight));
            }

            // With nothing animated, false tells UpdateAnimatingCanvas to continue without
            // waiting.
            if (animationTimelines.Count > 0)
            {
                animationTimelines.Completed += animationCompletedHandler;
                return true;
            }
            
            return false;
        }
        #endregion

        #region Event Handlers / Raisers
        private void RaiseAllAnimationsComplete()
        {
            if(AnimatingCanvas.Children.Count>0)
            {
                _TopBorder.Visibility = Visibility.Visible;
            }
            // The bottom border shows only when the column holds exactly OrdersPerInstance items.
            if(AnimatingCanvas.Children.Count == ORBSettings.Current.Columns[ColumnIndex].OrdersPerInstance)
            {
                _BottomBorder.Visibility = Visibility.Visible;
            }
            if (AllAnimationsComplete != null)
            {
                AllAnimationsComplete(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
