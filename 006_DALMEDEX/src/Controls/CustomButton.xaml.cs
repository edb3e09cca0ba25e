/*
 * Reusable button whose icon and text parts are set by the owning control and whose clicks go to
 * an assignable IClickable listener.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using JaltaNex.Interaction;
using JaltaNex;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für CustomButton.xaml
    /// </summary>
    public partial class CustomButton : UserControl
    {
        private IClickable clickListener;
        public IClickable listener
        {
            get { return clickListener; }
            set { this.clickListener = value; }
        }


        public CustomButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The title and iconSource arguments are not applied here; callers set btnText and btnIcon
        /// directly.
        /// </summary>
        public CustomButton(String title,String iconSource)
        {
            InitializeComponent();
        }

        private void btnControl_Click(object sender, RoutedEventArgs e)
        {
            // With no listener a click does nothing; the listener receives this button as the
            // clicked object.
            if (listener != null) listener.onClick(this);
        }
    }
}
