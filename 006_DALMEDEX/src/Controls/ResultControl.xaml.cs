/*
 * Outcome line for an action: a success or error icon from the application's pack resources next
 * to the result text, both cleared by removeAllItems.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für ResultControl.xaml
    /// </summary>
    public partial class ResultControl : UserControl
    {
        public ResultControl()
        {
            InitializeComponent();
        }

        internal void showResult(String result, Boolean isError)
        {
            setIcon(isError);
            resultLbl.Content = result;
        }

        private void setIcon(Boolean isError)
        {
            if (isError)
                 addButtonSource(resultImage, "pack://application:,,,/GUI;Component/images/error.png");
            else  addButtonSource(resultImage, "pack://application:,,,/GUI;Component/images/success.png");
        }

        /// <summary>
        /// Has no try/catch, so any exception from loading the image reaches the caller of
        /// showResult.
        /// </summary>
        private void addButtonSource(Image image, String path)
        {
            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            logo.UriSource = new Uri(path);
            logo.EndInit();
            image.Source = logo;
        }

        internal void removeAllItems()
        {
            // Clearing the source and the content empties the line, but its layout stays in place.
            resultImage.Source = null;
            resultLbl.Content = null; 
        }
    }
}
