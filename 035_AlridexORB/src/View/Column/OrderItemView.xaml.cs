using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Alridex.ORB;

namespace Alridex.ORB.View.Column
{
    public partial class OrderItemView : UserControl
    {

        public string InternalOrderNumber
        {
            get { return internalOrderNumber; }
        }

        public string Id
        {
            get { return id; }
        }

        protected bool _isNewItemAdded = false;
        protected Storyboard _sbAnimation = new Storyboard();
        protected string internalOrderNumber;
        protected string id;

        internal event EventHandler HeightChanged;

        /// <summary>
        /// Keeps the order number and key before any XAML is built, so both getters work as soon as
        /// the object exists.
        /// </summary>
        public OrderItemView(string orderNumber, string orderKey)
        {
            id = orderKey;
            internalOrderNumber = orderNumber;
            InitializeComponent();

            // Each item merges the configured style dictionary itself so the resource lookups in
            // the Loaded handler can find the shared style keys.
            this.Resources.MergedDictionaries.Add(
                new ResourceDictionary()
                {
                    Source = ORBSettings.Current.StylesUri
                } );
            this.Loaded += new RoutedEventHandler( OrderItemView_Loaded );
        }

        private void OrderItemView_Loaded( object sender, RoutedEventArgs e )
        {
            // carts added midway through ORB need to find the styles in a completely different method, from the styles are defined in the
            // ORB.xaml, instead of our usual stylesheet.  This use to be no big deal, but since we cannot change this file now i have to make
            // styles so that we can reference hardcoded string names.
            OrderListItemBorder.Style = this.FindResource( "OrderListItemPath" ) as Style;
            
            // we also require the alternating color of our order item color for the background rectangle
            orderBackgroundRectangle.Style = this.FindResource( "OrderNumberBackgroundRectangle" ) as Style;

            // Sets the border style a second time with the same key; the first assignment above
            // has already applied it.
            OrderListItemBorder.Style = this.FindResource( "OrderListItemPath" ) as Style;
            OrderNumber.Foreground = this.FindResource( "OrderListItemTextColor" ) as Brush;
            OrderNumber.Style = this.FindResource( "OrderNumberTextBlockStyle" ) as Style;
            // Takes the row height from the settings entry of this item's column, so ColumnIndex
            // must be set before the control loads and must be a valid index into Columns.
            this.Height = ORBSettings.Current.Columns[ ColumnIndex ].ForegroundItemHeight;
        }

        public int ColumnIndex
        {
            get { return ( int )this.GetValue( ColumnIndexProperty ); }
            set { this.SetValue( ColumnIndexProperty, value ); }
        }


        public static readonly DependencyProperty ColumnIndexProperty = DependencyProperty.Register( "ColumnIndex", typeof( int ), typeof( OrderItemView ) );


        /// <summary>
        /// Perform animation to update height of Order Item
        /// </summary>
        /// <param name="newHeight">Height to change to</param>
        public Timeline UpdateHeightAnimation( double newHeight )
        {
            return UpdateHeightAnimation( newHeight, null );
        }

        /// <summary>
        /// Builds and starts one storyboard that grows or shrinks the item and scales the picture
        /// by the same ratio; the completed handler, if given, runs after HeightChanged has fired.
        /// </summary>
        public Timeline UpdateHeightAnimation( double newHeight, EventHandler animationCompletedHandler )
        {
            Storyboard sb = new Storyboard();

            DoubleAnimation da = new DoubleAnimation();
            da.From = Height;
            da.To = newHeight;
            da.AccelerationRatio = 1;
            da.Duration = new Duration( TimeSpan.FromMilliseconds( ORBSettings.Current.HeightChangeDurationInMilliseconds ) );
            da.BeginTime = new TimeSpan( 0 );
            Storyboard.SetTargetProperty( da, new PropertyPath( OrderItemView.HeightProperty ) );

            // resize the cafe pic
            DoubleAnimation cafePicHeight = new DoubleAnimation();
            cafePicHeight.From = this.galveRelImage.Height;
            // Scales the picture by newHeight / Height, so going from 40 to 60 turns a 30-high
            // picture into 45. Height must already be set to a nonzero value, or the ratio is
            // infinite or NaN.
            cafePicHeight.To = ( newHeight / Height ) * ( this.galveRelImage.Height );
            cafePicHeight.AccelerationRatio = 1;
            cafePicHeight.Duration = new Duration( TimeSpan.FromMilliseconds( ORBSettings.Current.HeightChangeDurationInMilliseconds ) );
            cafePicHeight.BeginTime = new TimeSpan( 0 );
            Storyboard.SetTargetProperty( cafePicHeight, new PropertyPath( OrderItemView.HeightProperty ) );
            Storyboard.SetTargetName( cafePicHeight, this.galveRelImage.Name );

            DoubleAnimation cafePicWidth = new DoubleAnimation();
            cafePicWidth.From = this.galveRelImage.Width;
            cafePicWidth.To = ( newHeight / Height ) * ( this.galveRelImage.Width );
            cafePicWidth.AccelerationRatio = 1;
            cafePicWidth.Duration = new Duration( TimeSpan.FromMilliseconds( ORBSettings.Current.HeightChangeDurationInMilliseconds ) );
            cafePicWidth.BeginTime = new TimeSpan( 0 );
            Storyboard.SetTargetProperty( cafePicWidth, new PropertyPath( OrderItemView.WidthProperty ) );
            Storyboard.SetTargetName( cafePicWidth, this.galveRelImage.Name );




            // Caps the whole storyboard at 750 ms, so an animation configured to last longer is
            // cut off at that point.
            sb.Duration = new Duration( TimeSpan.FromMilliseconds( 750 ) );
            sb.Children.Add( da );
            sb.Children.Add( cafePicHeight );
            sb.Children.Add( cafePicWidth );



            // Works on a clone held in _sbAnimation so that the completed handler can later detach
            // itself from that same instance.
            _sbAnimation = sb.Clone();
            _sbAnimation.Name = "HeightChanged";
            // animation length needs to be same as title change length, so the Marquee keeps moving
            Storyboard started = _sbAnimation;
            EventHandler onCompleted = null;
            onCompleted = delegate( object s, EventArgs args )
            {
                started.Completed -= onCompleted;
                _sbAnimation_Completed( s, args );
            };
            started.Completed += onCompleted;

            if ( animationCompletedHandler != null )
            {
                _sbAnimation.Completed += animationCompletedHandler;
            }

            // Begins against this control so the named targets resolve in its namescope.
            _sbAnimation.Begin( this );

            return _sbAnimation;
        }

        /// <summary>
        /// Raises HeightChanged once; the wrapper that calls it has already unsubscribed from its
        /// own clone, and the next UpdateHeightAnimation call attaches a fresh one to its clone.
        /// </summary>
        private void _sbAnimation_Completed( object sender, EventArgs e )
        {
            if ( HeightChanged != null )
            {
                HeightChanged( this, EventArgs.Empty );
            }
        }
    }
}
