/*
 * Scrolls an in-store message across the control from right to left, one step per rendered frame,
 * when the settings turn marquee animation on, and otherwise centres the control. The host calls
 * MarqueeLoaded to hook the per-frame callback and MarqueeUnloaded to unhook it. The
 * InstoreMessage setter shows or collapses the text and restarts the scroll.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Alridex.ORB;

namespace Alridex.ORB.View
{
    /// <summary>
    /// Interaction logic for MarqueeView.xaml
    /// </summary>
    public partial class MarqueeView : UserControl
    {

        #region Constructors

        public MarqueeView()
        {
            InitializeComponent();
            this.Resources.MergedDictionaries.Add(
                new ResourceDictionary()
                {
                    Source = ORBSettings.Current.StylesUri
                } );
        }

        #endregion Constructors

        #region Public methods

        public void MarqueeLoaded()
        {
            if ( ORBSettings.Current.MarqueeAnimation )
            {
                CompositionTarget.Rendering += new EventHandler( this.CompositionTarget_Rendering );
            }
            else
            {
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            }
        }

        public void MarqueeUnloaded()
        {
            if ( ORBSettings.Current.MarqueeAnimation )
            {
                // A new delegate for the same method and instance compares equal, so this removes
                // the handler that MarqueeLoaded added.
                CompositionTarget.Rendering -= new EventHandler( this.CompositionTarget_Rendering );
            }
        }

        public string InstoreMessage
        {
            set
            {
                this.txtInstoreMessage.Text = value;
                if ( string.IsNullOrEmpty( txtInstoreMessage.Text ) )
                {
                    txtInstoreMessage.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _marqueeDistance = 0;
                    txtInstoreMessage.Visibility = Visibility.Visible;
                }
            }
        }

        #endregion Public methods

        #region Private methods

        private void CompositionTarget_Rendering( object sender, EventArgs e )
        {
            if ( txtInstoreMessage.Visibility == Visibility.Visible )
            {
                // Reset once the text's right edge has passed the left side: with a width of 1000
                // and text 300 wide, X = 1000 - distance falls below -300 only after distance
                // passes 1300.
                if ( _marqueeDistance > ( this.ActualWidth + txtInstoreMessage.ActualWidth ) )
                {
                    _marqueeDistance = 0;
                }
                // Speed is set per frame, so it follows the render rate rather than elapsed time.
                _marqueeDistance += ORBSettings.Current.PixelsPerFrame;
                iMTranslateTransform.X = this.ActualWidth - _marqueeDistance;
            }
        }

        #endregion Private methods

        #region Instance variables

        double _marqueeDistance = 0;

        #endregion Instance variables
    }
}
