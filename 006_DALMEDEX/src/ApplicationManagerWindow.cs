/*
 * Main window that hosts a JaltaNex application. Most constructors load the application from XML
 * through ApplicationFactory, and one takes an application that is already built. setApplication
 * then connects a GUIContentManager and a WindowNavigation bar to that application, and start
 * sizes the window from its Settings. The application is started once the window has loaded.
 * Closing is routed through Application.tryClose until close() sets ShutDownFlag. showWait and
 * hideWait show or hide a spinner overlay.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using JaltaNex;
using JaltaNex.Interaction;
using JaltaNex.Error;
using System.Windows.Input;
using DALMEDEX.Controls;
using DALMEDEX.Settings;
using Fenestra;

namespace DALMEDEX {
    /// <summary>
    /// Interaction logic for ApplicationManagerWindow.xaml
    /// </summary>
    public partial class ApplicationManagerWindow : Window, IClosable, IBusyControl {

        /// <summary>
        /// Stays null unless a constructor that takes rootpath sets it, and it is passed to
        /// ApplicationFactory.createFromXml together with AppXmlFile.
        /// </summary>
        string RootPath;

        #region properties
        private JaltaNex.Application application;
        public JaltaNex.Application Application { get { return application; } private set { this.application = value; } }

        private string appXmlFile;
        public string AppXmlFile { get { return appXmlFile; } set { appXmlFile = value; } }

        /// <summary>
        /// While this is false, every attempt to close the window is cancelled and handed to
        /// Application.tryClose. close() sets it to true so that the close caused by shutdown goes
        /// through.
        /// </summary>
        public bool ShutDownFlag = false;
        #endregion

        #region ctors

        /// <summary>
        /// The background handlers either clear the spinner and overlay grid backgrounds or colour
        /// them. Both the green and the yellow choice give the grid a salmon background.
        /// </summary>
        private void NoneBackground_Checked(object sender, RoutedEventArgs e) {
            this.BizzySpinner.Background = null;
            this.BizzyGrid.Background = null;
        }

        private void GreenBackground_Checked(object sender, RoutedEventArgs e) {
            this.BizzySpinner.Background = new SolidColorBrush(Colors.Green);
            this.BizzyGrid.Background = new SolidColorBrush(Colors.Salmon);
        }

        private void YellowBackground_Checked(object sender, RoutedEventArgs e) {
            this.BizzySpinner.Background = new SolidColorBrush(Colors.Yellow);
            this.BizzyGrid.Background = new SolidColorBrush(Colors.Salmon);

        }


        /// <summary>
        /// Only builds the XAML tree and leaves Application null. The other constructors chain to
        /// it and then set Application before anything reads Application.Settings.
        /// </summary>
        public ApplicationManagerWindow() {
            this.InitializeComponent();

            // These three subscriptions to the spinner's change events have empty bodies and do
            // nothing.
            BizzySpinner.IsEnabledChanged += delegate(object sender, DependencyPropertyChangedEventArgs e)
            {
            };

            BizzySpinner.IsSpinningChanged += delegate (object sender, DependencyPropertyChangedEventArgs e)
            {
            };

            BizzySpinner.IsSpinChanged += delegate(object sender, DependencyPropertyChangedEventArgs e)
            {
            };


            
        }


        /// <summary>
        /// initAppEngine must run before start, because start reads Application.Settings.
        /// </summary>
        public ApplicationManagerWindow(string appXmlFile)
            : this() {
            this.AppXmlFile = appXmlFile;
            this.initAppEngine();
            this.start();
            

        }

        /// <summary>
        /// Shows a WaitControl placeholder until the content manager replaces the content through
        /// onShowMenu or onShowAction. It then takes the size and maximized state from the
        /// application's Settings.
        /// </summary>
        private void start() {
            this.contentControl.Content = new WaitControl();

            this.Width = Application.Settings.WindowWidth;
            this.Height = Application.Settings.WindowHeight;
            this.Title = JaltaNex.StringGenerator.APP_TITLE;


            if (Application.Settings.isWindowMaximized)
                this.WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// Skips XML loading, but setApplication still connects the content manager and the
        /// navigation bar to the application that is passed in.
        /// </summary>
        public ApplicationManagerWindow(JaltaNex.Application application)
            : this() {
            this.Application = application;
            this.setApplication();
            this.start();
        }

        public ApplicationManagerWindow(string appXmlFile, string rootpath)
            : this() {
            this.RootPath = rootpath;
            this.AppXmlFile = appXmlFile;
            this.initAppEngine();
            this.start();
        }

        public ApplicationManagerWindow(string appXmlFile, string rootpath, bool clearInstance)
            : this() {
            // Dispatcher.Invoke blocks until the delegate has run at ContextIdle priority, so the
            // instance flag is set before loading begins.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate()
            {
                this.clearInstance();
                this.RootPath = rootpath;
                this.AppXmlFile = appXmlFile;
                this.initAppEngine();
                this.start();
            }) ); 
        }
        #endregion

        private void clearInstance() {
            // Sets the static flag on ApplicationFactory before createFromXml runs; nothing in
            // this window resets it.
            ApplicationFactory.clearInstance = true;
        }

        /// <summary>
        /// Any exception from loading is passed on to the caller, so no content manager or
        /// navigation is set and start is not reached.
        /// </summary>
        private void initAppEngine() {
            try {
                Application = ApplicationFactory.createFromXml(this.AppXmlFile, this.RootPath);
                this.setApplication();
            } catch (Exception ) {
                throw;
            }
        }

        /// <summary>
        /// Builds the menu control with button sizes from Settings and a content manager that draws
        /// into contentControl, using an ActionControl bound to this window. This content manager
        /// becomes Application.ContentManager. Next, WindowNavigation is created with one settings
        /// toggle for the virtual keyboard and is placed in menuContentControl.
        /// </summary>
        private void setApplication() {
            MenuControl btnControl = new MenuControl();
            btnControl.BtnWidth = this.Application.Settings.ButtonWidth;
            btnControl.BtnHeight = this.Application.Settings.ButtonHeight;

            GUIContentManager contentManager = new GUIContentManager(this.contentControl, btnControl, new ActionControl(this));
            Application.ContentManager = contentManager;

            List<ISettable> settables = new List<ISettable>();
            settables.Add(new VirtualKeyBoardSetter(Application.Settings.showVirtualKeyBoard));

            // The application is passed in as the navigation listener, so Back and Home clicks go
            // to it.
            WindowNavigation windowNavigation = new WindowNavigation(Application, settables);

            windowNavigation.setHomeBtnText(JaltaNex.StringGenerator.translateString("#home"));
            windowNavigation.setBackBtnText(JaltaNex.StringGenerator.translateString("#back"));
            windowNavigation.setExitBtnText(JaltaNex.StringGenerator.translateString("#exit"));

            menuContentControl.Content = windowNavigation;

            this.UpdateLayout();

        }
        #region window events
        private void Window_KeyDown(object sender, KeyEventArgs e) {
            

        }

        /// <summary>
        /// PreviewKeyDown tunnels down from the window, so the application sees each key before the
        /// focused control does.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
            Application.onKeyPressed(e, Application.Keys);
        }



        /// <summary>
        /// Setting e.Cancel keeps the window open. tryClose receives this window as IClosable, and
        /// the real exit happens through close(), after which this check passes.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (!this.ShutDownFlag) {
                this.Application.tryClose(this);
                e.Cancel = true;
            }
        }
        #endregion

        #region IClosable Members

        public void close() {
            ShutDownFlag = true;
            // Shutdown closes the application's windows, which raises Closing again, and with the
            // flag now set that close is not cancelled.
            System.Windows.Application.Current.Shutdown(0);
        }

        #endregion


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (e.ButtonState == MouseButtonState.Pressed) {
            }
        }

        #region IBusyControl Members

        /// <summary>
        /// The overlay grid becomes visible before the spinner starts. hideWait reverses both steps
        /// in the opposite order.
        /// </summary>
        public void showWait() {
            
            this.BizzyGrid.Visibility = System.Windows.Visibility.Visible;

            this.BizzySpinner.Spin = true;

        }

        public void hideWait() {
            this.BizzySpinner.Spin = false;

            this.BizzyGrid.Visibility = System.Windows.Visibility.Collapsed;

        }



        #endregion

        #region IContainable Members

        public void run() {
            this.Show();
        }

        #endregion



        #region IClosable Members


        /// <summary>
        /// Starts the application only after the window has loaded and setApplication has already
        /// assigned its content manager.
        /// </summary>
        private void windowLoaded(object sender, RoutedEventArgs e) {
            Application.start();
        }

        public void disableWindowNagivationMenu() {
            // A row height of zero hides the row that holds the navigation bar.
            this.gridRowWindowsMenu.Height = new GridLength(0);
        }


        #endregion



        #region IClosable Members


        /// <summary>
        /// Returns the window so calls can be chained. Close raises Closing, so unless ShutDownFlag
        /// is set, the close is cancelled and passed on to tryClose.
        /// </summary>
        public ApplicationManagerWindow _close() {
            this.Close();
            return this;
        }

        #endregion
    }
}
