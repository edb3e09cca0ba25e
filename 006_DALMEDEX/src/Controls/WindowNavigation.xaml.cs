/*
 * Navigation bar with Back, Home, Exit and a settings popup. Back and Home forward to the
 * INavigatable listener, while Exit closes the application's main window, which raises that
 * window's Closing event. The public constructor adds one ToggleButton per ISettable to the popup.
 * The three label strings raise PropertyChanged so that bindings against the DataContext, which is
 * the control itself, pick up the translated text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JaltaNex;
using JaltaNex.Interaction;
using DALMEDEX.Settings;
using System.ComponentModel;

namespace DALMEDEX.Controls {
    /// <summary>
    /// Interaction logic for WindowNavigation.xaml
    /// </summary>
    public partial class WindowNavigation : UserControl, INotifyPropertyChanged {
        private INavigatable navigateListener;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private string _back;
        public string StrBack { get { return _back; } set { _back = value; PropertyChangedEventHandler handler = PropertyChanged; if (handler != null) handler(this, new PropertyChangedEventArgs("StrBack")); } }

        private string _strHome;
        public string StrHome { get { return _strHome; } set { _strHome = value; PropertyChangedEventHandler handler = PropertyChanged; if (handler != null) handler(this, new PropertyChangedEventArgs("StrHome")); } }

        private string _strExit;
        public string StrExit { get { return _strExit; } set { _strExit = value; PropertyChangedEventHandler handler = PropertyChanged; if (handler != null) handler(this, new PropertyChangedEventArgs("StrExit")); } }


        /// <summary>
        /// Has no listener, so Back and Home clicks do nothing. Unlike the public constructor, it
        /// focuses the Back button.
        /// </summary>
        private WindowNavigation() {
            this.InitializeComponent();
            this.btnBack.Focus();
        }

        public WindowNavigation(INavigatable navigateListener, List<ISettable> settings) {
            this.navigateListener = navigateListener;

            this.InitializeComponent();
            // Bindings resolve against this control, and because the Str properties raise
            // PropertyChanged, setting them afterwards still updates those bindings.
            this.DataContext = this;

            foreach (ISettable setter in settings) {
                ToggleButton toggleBtn = new ToggleButton(setter);
                this.SettingsWrapPanel.Children.Add(toggleBtn);

                // Attached inside the loop, so the popup child gets one handler per settable, and
                // an empty list leaves it with no handler.
                this.SettingsPopUp.Child.MouseDown += delegate(object s, MouseButtonEventArgs e) {
                    //mark the event as handled, so the popup doesn't close!
                    e.Handled = true;
                };
            }

            this.StrBack = JaltaNex.StringGenerator.translateString("#back");
            this.StrHome = JaltaNex.StringGenerator.translateString("#home");
            this.StrExit = JaltaNex.StringGenerator.translateString("#exit");


        }




        private void btnBackClick(object sender, RoutedEventArgs e) {

            if (navigateListener != null) navigateListener.onBackPressed();
        }


        private void btnHomeClick(object sender, RoutedEventArgs e)
        {
            if (navigateListener != null) navigateListener.onHomePressed();
        }

        private void btnExitClick(object sender, RoutedEventArgs e) {
            // Closes the main window rather than the window hosting this control, so any cancel
            // logic in that window's Closing handler still applies.
            System.Windows.Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// These methods set the label contents directly, independently of the bound Str
        /// properties.
        /// </summary>
        internal void setHomeBtnText(string text) { this.lblHome.Content = text; }
        internal void setBackBtnText(string text) { this.lblBack.Content = text; }

        internal void setExitBtnText(string text) { this.lblExit.Content = text; }

        private void btnSettings_Click(object sender, RoutedEventArgs e) {
            //switch the popup
            this.SettingsPopUp.IsOpen = !this.SettingsPopUp.IsOpen;
        }
    }

}
