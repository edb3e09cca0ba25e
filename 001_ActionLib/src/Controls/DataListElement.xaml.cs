/*
 * Shows one DataElement in a WPF user control as a title and a content text, both at the element's
 * font size, with the background coloured by its display style. The item constructor first runs
 * the parameterless one, which makes the control its own data context. It then copies the item's
 * fields onto the two labels and picks the background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActionLib.Controls
{
    public partial class DataListElement : UserControl
    {
     
        public int TitleLength { get; set; }
        public int ContenLength { get; set; }
        public const int MAX_SIZE = 250;
        private DataElement item;

        public DataListElement()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public DataListElement(DataElement item):this()
        {
            
            InitializeComponent();
            this.item = item;
            lblTitle.Text = item.Title;
            lblContent.Text = item.Content;
            lblTitle.FontSize = item.Fontsize;
            lblContent.FontSize = item.Fontsize;
            setBackGround(item.DISPLAY_STYLE);
        }

        /// <summary>
        /// Maps a style to a fixed hex colour through BrushConverter. Styles without a case, such
        /// as DEFAULT and HEADER, leave the background as it is. Aliases like OK or NEGATIVE_RESULT
        /// share the NORMAL or ERROR values, so they take those cases.
        /// </summary>
        private void setBackGround(DISPLAY_STYLES dISPLAY_STYLES)
        {
           
            switch (dISPLAY_STYLES)
            {
                case DISPLAY_STYLES.NORMAL:
                    this.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#8FBC8F"));
                    break;
                case DISPLAY_STYLES.ERROR:
                    this.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#CD5C5C"));
                    break;
                case DISPLAY_STYLES.WARNING:
                    this.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FFFACD"));
                    break;
                case DISPLAY_STYLES.LOW_IMPORTANCE:
                   this.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#D3D3D3"));
                    break;
            }

        }


    }
}
