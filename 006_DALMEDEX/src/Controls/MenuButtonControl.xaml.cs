/*
 * Menu tile that shows an icon loaded from a file relative to the current working directory and,
 * through a binding on itself, a submenu marker driven by HasSubMenu. A click first tells the
 * owning menu through clickEvent, then runs the menu item's listener.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JaltaNex.Interaction;
using System.IO;
using System.Windows.Media.Imaging;   

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für MenuButtonControl.xaml
    /// </summary>
    public partial class MenuButtonControl : UserControl
    {
        private bool _hasSubMenu;

        /// <summary>
        /// Raises no change notification; the item constructor sets it before DataContext is
        /// assigned, so the binding reads the right value.
        /// </summary>
        public bool HasSubMenu
        {
            get { return _hasSubMenu; }
            set { _hasSubMenu = value; }
        }

        private IClickable clickListener;
        public MenuButtonControlClickhandler clickEvent;

        public MenuButtonControl()
        {
            InitializeComponent();
            btnSubMenuImg.DataContext = this;
        }
        /// <summary>
        /// listener must not be null, because its IconName is read below.
        /// </summary>
        public MenuButtonControl(IClickableMenuItem listener, bool hasSubMenu)
        {
            this.clickListener = listener;
            this.HasSubMenu = hasSubMenu;
            InitializeComponent();
            btnSubMenuImg.DataContext = this;
            // Load Picture
            if (!string.IsNullOrEmpty(listener.IconName))
            {
                 setImage(listener.IconName);
            }
        }

        private void setImage(string iconName)
        {
            try
            {
                // If iconName is an absolute path, Path.Combine returns it unchanged and the
                // working directory is ignored.
                string imagePath = Path.Combine(Directory.GetCurrentDirectory(), iconName);
                BitmapImage logo = new BitmapImage();
                logo.BeginInit();
                logo.UriSource = new Uri(imagePath);
                logo.EndInit();
                btnIcon.Source = logo;
            }
            catch (Exception) { }
        }



        private void btnControl_Click(object sender, RoutedEventArgs e)
        {
            // The menu updates its highlight before the item's own action runs; the listener
            // receives null as the clicked object.
            if (clickEvent != null) clickEvent(this);
            if (clickListener != null) clickListener.onClick(null);
        }
    }
}
