/*
 * Hosts the order board: a bindable collection of column views shown through columnsPresenter,
 * plus the marquee, promotion area, slide show and default title. ModuleLoaded sizes each column's
 * header rows from Height setters in named styles, then calls UpdateSchedule and starts the
 * marquee, while ModuleUnloaded stops the promotion area and the marquee. UpdateSchedule copies
 * the resource manager's content schedule into the columns, marquee text, promotions, main image
 * and default title. CheckColumnsDisplay switches between the columns and the default title
 * depending on whether any column holds orders.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Alridex.ORB;
using System.Collections.ObjectModel;
using Alridex.ORB.View.Column;
using System.Linq;
using Alridex.ORB.MediaScheduler;
using System.Reflection;



namespace Alridex.ORB.View
{
    /// <summary>
    /// Interaction logic for ORB.xaml
    /// </summary>
    public partial class OrbView : UserControl
    {

        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register( "Columns", typeof( ObservableCollection<ColumnView> ), typeof( OrbView ) );

        public ObservableCollection<ColumnView> Columns
        {
            get { return ( ObservableCollection<ColumnView> )base.GetValue( ColumnsProperty ); }
            set { base.SetValue( ColumnsProperty, value ); }
        }

        public OrbView()
        {
            InitializeComponent();

            // Clearing first leaves the settings' style dictionary as the only merged source, so
            // resource keys resolve from it.
            this.Resources.MergedDictionaries.Clear();
            // merge styles for orb
            this.Resources.MergedDictionaries.Add(
                new ResourceDictionary()
                {
                    Source = ORBSettings.Current.StylesUri
                } );

            SlideShow.DefaultPromotionTimeInSeconds = ORBSettings.Current.DefaultSlideTimeInSeconds;

            // The collection is created once and bound as the presenter's items source, so column
            // views are added to it; assigning a new collection later would not rebind the
            // presenter.
            Columns = new ObservableCollection<ColumnView>();
            columnsPresenter.ItemsSource = Columns;
        }

        /// <summary>
        /// Get height for provided resource name
        /// </summary>
        private double GetResourceHeight( string ResourceName )
        {
            double result = 0;
            // Reads the Height setter of the named style: a setter whose value is "40" gives 40.0,
            // and a style with no Height setter gives 0.
            object objRowHeight = this.FindResource( ResourceName );
            if ( objRowHeight != null )
            {
                // SingleOrDefault requires at most one Height setter in the style; more than one
                // throws.
                Setter rowHeight = (from p in ( objRowHeight as Style ).Setters
                                    where ( p as Setter ).Property.Name == "Height"
                                    select p).SingleOrDefault() as Setter;
                if ( rowHeight != null )
                {
                    // The setter value is parsed from its string form using the current culture.
                    result = double.Parse( rowHeight.Value.ToString() );
                }
            }
            return result;
        }

        public void ModuleLoaded()
        {
            string rowResourceName0 = "GridColumnRow0_MultipleColumn";
            string rowResourceName1 = "GridColumnRow1_MultipleColumn";

            // Exactly one column uses the single-column row styles; zero or several columns use
            // the multiple-column ones.
            if ( Columns.Count == 1 )
            {
                rowResourceName0 = "GridColumnRow0_SingleColumn";
                rowResourceName1 = "GridColumnRow1_SingleColumn";
            }

            double row0height = GetResourceHeight( rowResourceName0 );
            double row1height = GetResourceHeight( rowResourceName1 );

            foreach ( ColumnView column in Columns )
            {
                column.grdColumn.RowDefinitions[ 0 ].Height = new GridLength( row0height );
                column.grdColumn.RowDefinitions[ 1 ].Height = new GridLength( row1height );
                // Only the exact string "both" fills the alternate-language header row: it takes
                // row 1's height, and row 3 shrinks by that amount, e.g. 500 - 60 = 440.
                if ( ORBSettings.Current.DisplayAlternateLanguage.Equals( "both" ) )
                {
                    column.grdColumn.RowDefinitions[ 2 ].Height = new GridLength( row1height );
                    column.grdColumn.RowDefinitions[ 3 ].Height = new GridLength( column.grdColumn.RowDefinitions[ 3 ].Height.Value - column.grdColumn.RowDefinitions[ 2 ].Height.Value );
                    column.AnimatedList.DefaultHeightSoFar = row1height;
                }
            }
            // The schedule is applied before the marquee starts, so the marquee text is already
            // set whenever a schedule exists.
            UpdateSchedule();
            Marquee.MarqueeLoaded();
        }

        public void ModuleUnloaded()
        {
            this.PromotionInfo.ModuleUnloaded();
            Marquee.MarqueeUnloaded();
        }

        public void UpdateSchedule()
        {
            // Ensure that the resouces we merged into the control is only our new StyleDictionary.xaml
            // Ensure that the config is still telling us where our styles need to be loaded from.
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add( new ResourceDictionary() { Source = ORBSettings.Current.StylesUri } );

            // With no schedule, only the style reset above happens; columns, marquee, promotions
            // and titles keep their current state.
            if ( MainWindow.Current.resourceManager.ContentSchedule == null ) return;
            // Schedule columns are paired with column views by index, and the extra entries of
            // whichever list is longer are ignored.
            for ( int i = 0; i < MainWindow.Current.resourceManager.ContentSchedule.Columns.Count && i < Columns.Count; i++ )
            {
                var ColMsg = MainWindow.Current.resourceManager.ContentSchedule.Columns[i];
                var Column = Columns[i];

                Column.DoubleColumn = ColMsg.DoubleColumn;
                Column.InstructionAreaText = ColMsg.Name;
                Column.ColumnAlternateHeaderText = ColMsg.AlternateName;
                // The schedule's alternate name feeds both the alternate header and the alternate
                // instruction text.
                Column.InstructionAreaAlternateText = ColMsg.AlternateName;
                Column.OrderStatus = ColMsg.OrderStatus;

                // Update this style                    <Style TargetType="{x:Type Alridex.ORB.View.Column.ColumnView}">  that has the background
                Column.Resources.Source = new Uri( string.Format( "pack://application:,,,/{0};component/View/Column/ColumnViewStyle.xaml", Assembly.GetExecutingAssembly().GetName().Name ) );

                Column.InvalidateVisual();
                Column.Refresh();


            }

            // A missing InstoreMessage parameter gives empty text, which makes the marquee
            // collapse its message.
            ParameterMessage instoreMessage = MainWindow.Current.resourceManager.ContentSchedule.Parameters.FirstOrDefault( p => p.ParameterName == "InstoreMessage" );
            string marqueeText = ( instoreMessage != null ) ? instoreMessage.ParameterValue : "";

            Marquee.InstoreMessage = marqueeText;

            // When the alternate language is "true" and settings list exactly one column (the
            // settings count, not the Columns view count), the marquee is hidden and its text
            // moves to the bottom title.
            if ( ORBSettings.Current.DisplayAlternateLanguage.Equals( "true" ) && ( ORBSettings.Current.Columns.Count == 1 ) )
            {
                rctMarquee.Visibility = System.Windows.Visibility.Collapsed;
                Marquee.Visibility = System.Windows.Visibility.Collapsed;
                txtDefaultTitleBottom.Text = marqueeText;
            }

            this.PromotionInfo.UpdatePromoItems( MainWindow.Current.resourceManager.ContentSchedule );

            ReloadMainImageArea();
            ReloadDefaultTitle();
        }

        private void ReloadMainImageArea()
        {
            // Only a non-empty MainImageArea value replaces the slide show's media; otherwise the
            // previous media stay.
            ParameterMessage mainImageParam = MainWindow.Current.resourceManager.ContentSchedule.Parameters.FirstOrDefault( p => p.ParameterName == "MainImageArea" );
            string mainImageValue = ( mainImageParam != null ) ? mainImageParam.ParameterValue : null;

            if ( !String.IsNullOrEmpty( mainImageValue ) )
            {
                SlideShow.MediaLocations = mainImageValue;
            }
        }

        private void ReloadDefaultTitle()
        {
            ParameterMessage defaultTitleParam = MainWindow.Current.resourceManager.ContentSchedule.Parameters.FirstOrDefault( p => p.ParameterName == "DefaultTitle" );
            string defaultTitle = ( defaultTitleParam != null ) ? defaultTitleParam.ParameterValue : null;

            // Only "true" selects the alternate title grid, while "both" and any other value take
            // the regular one; a missing or empty DefaultTitle keeps the previous text.
            if ( ORBSettings.Current.DisplayAlternateLanguage.Equals( "true" ) )
            {
                if ( !String.IsNullOrEmpty( defaultTitle ) )
                {
                    txtDefaultTitleAlternate.Text = defaultTitle;
                }

                grdDefaultTitle.Visibility = Visibility.Collapsed;
                grdDefaultTitleAlternate.Visibility = Visibility.Visible;
            }
            else
            {
                if ( !String.IsNullOrEmpty( defaultTitle ) )
                {
                    txtDefaultTitle.Text = defaultTitle;
                }

                grdDefaultTitle.Visibility = Visibility.Visible;
                grdDefaultTitleAlternate.Visibility = Visibility.Collapsed;
            }
        }

        public void CheckColumnsDisplay()
        {
            // Orders in any single column are enough to show the columns; titles are Hidden rather
            // than Collapsed, so they keep their layout space.
            if ( Columns.Any( c => c.Orders.Count() > 0 ) )
            {
                columnsPresenter.Visibility = Visibility.Visible;

                if ( ORBSettings.Current.DisplayAlternateLanguage.Equals( "true" ) )
                {
                    grdDefaultTitleAlternate.Visibility = Visibility.Hidden;
                }
                else
                {
                    grdDefaultTitle.Visibility = Visibility.Hidden;
                }

                grdDefaultTitleBottom.Visibility = Visibility.Collapsed;
            }
            else
            {
                columnsPresenter.Visibility = Visibility.Hidden;

                if ( ORBSettings.Current.DisplayAlternateLanguage.Equals( "true" ) )
                {
                    grdDefaultTitleAlternate.Visibility = Visibility.Visible;
                    // The bottom title appears only in alternate-language mode, where
                    // UpdateSchedule may have put the marquee text in it.
                    grdDefaultTitleBottom.Visibility = Visibility.Visible;
                }
                else
                {
                    grdDefaultTitle.Visibility = Visibility.Visible;
                    grdDefaultTitleBottom.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
