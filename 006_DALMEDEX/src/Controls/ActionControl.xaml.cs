/*
 * Hosts one action screen: input rows, error panels and result controls are stacked in a wrap
 * panel, with up to five navigation buttons that the caller shows with a label and an IClickable
 * callback. Each showInputControl call wraps a control in an InputContainer and subscribes to size
 * changes of its label and its content, so every visible row is widened to the largest label and
 * content width seen so far, which lines the rows up in columns. removeAllItems clears the rows,
 * collapses every button and empties the result area, so a caller rebuilding a step calls it
 * before adding new items. Wait indication is passed to the busy control given to the constructor.
 */
using System;
using System.Windows.Controls;
using JaltaNex.ControlBase;
using JaltaNex.Interaction;
using System.Collections.Generic;
using JaltaNex.Error;
using JaltaNex;
using System.Windows.Media.Imaging;
using System.Windows;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für ActionControl.xaml
    /// </summary>
    public partial class ActionControl : UserControl, IActionControlBase
    {
        private IBusyControl busyIndicator;
        private List<InputContainer> inputLines = new List<InputContainer>();
        /// <summary>
        /// Running maximum of row label widths; it only grows, and removeAllItems does not reset
        /// it, so later rows are at least as wide as earlier ones.
        /// </summary>
        private double InputLblMaxSize = 0;
        /// <summary>
        /// Running maximum of row content widths, kept under the same only-grows rule as the label
        /// maximum.
        /// </summary>
        private double InputContentMaxSize = 0;
        private double ControlHeight = 0;
        public double ControlWidth = double.NaN;

        public ActionControl(IBusyControl busyControl)
        {
            // InitializeComponent creates the named buttons, so it has to run before
            // initNavigationButtons touches them.
            InitializeComponent();
            initNavigationButtons();
            BusyControl = busyControl;
        }

        private void initNavigationButtons()
        {
            // Each button gets its icon and then starts collapsed; it appears only after a
            // show*Button call gives it a label and callback.
            addButtonSource(btnPrevious.btnIcon, "pack://application:,,,/GUI;Component/images/left.png");
            addButtonSource(btnNext.btnIcon, "pack://application:,,,/GUI;Component/images/right.png");
            addButtonSource(btnexecute.btnIcon, "pack://application:,,,/GUI;Component/images/play.png");
            btnexecute.Visibility = System.Windows.Visibility.Collapsed;
            btnNext.Visibility = System.Windows.Visibility.Collapsed;
            btnPrevious.Visibility = System.Windows.Visibility.Collapsed;


            addButtonSource(btnBack.btnIcon, "pack://application:,,,/GUI;Component/images/left.png");
            addButtonSource(btnExit.btnIcon, "pack://application:,,,/GUI;Component/images/right.png");
            btnBack.Visibility = System.Windows.Visibility.Collapsed;
            btnExit.Visibility = System.Windows.Visibility.Collapsed;

        }

        /// <summary>
        /// Any failure while loading the image is swallowed, leaving the image without a source
        /// instead of failing construction.
        /// </summary>
        private void addButtonSource(Image image, String path)
        {
            try
            {
                BitmapImage logo = new BitmapImage();
                logo.BeginInit();
                logo.UriSource = new Uri(path);
                logo.EndInit();
                image.Source = logo;
            }
            catch (Exception) { }
        }

        #region IActionControlBase Members

        public void removeAllItems()
        {
            wrapPanel.Children.Clear();
            // Detaching each hosted control from its container lets the same control be placed in
            // a new container later, since a WPF element can have only one logical parent.
            foreach (InputContainer cont in inputLines) { cont.removeChild(); }
            inputLines.Clear();

            btnexecute.Visibility = System.Windows.Visibility.Collapsed;
            btnNext.Visibility = System.Windows.Visibility.Collapsed;
            btnPrevious.Visibility = System.Windows.Visibility.Collapsed;

            btnBack.Visibility = System.Windows.Visibility.Collapsed;
            btnExit.Visibility = System.Windows.Visibility.Collapsed;

            resultcontrol.removeAllItems();
        }

        public void showExecuteButton(IClickable callback, string title)
        {
            setNavigationButtonVisible(btnexecute, title, callback);
        }

        /// <summary>
        /// Assigning listener replaces any earlier callback, so showing a button again rebinds it
        /// rather than adding a second handler.
        /// </summary>
        private void setNavigationButtonVisible(CustomButton btn, String title, IClickable callback)
        {
            btn.btnText.Content= title;
            btn.listener = callback;
            btn.Visibility = System.Windows.Visibility.Visible;
        }

        public void showPrevButton(IClickable callback, string title)
        {
            setNavigationButtonVisible(btnPrevious, title, callback);
        }

        public void showNextButton(IClickable callback, string title)
        {
            setNavigationButtonVisible(btnNext, title, callback);
        }

        public void showExecutionResult(string result, bool isError)
        {
            // With isError true the result area is only hidden, keeping its layout space, and its
            // text and icon stay as they were.
            if (!isError)
            {
                resultcontrol.Visibility = System.Windows.Visibility.Visible;
                resultcontrol.showResult(result, isError);
            }
            else resultcontrol.Visibility = System.Windows.Visibility.Hidden;
        }

        public Control getControl()
        {
            return this;
        }

        public void showWait()
        {
            this.BusyControl.showWait();
        }

        public void hideWait()
        {
            this.BusyControl.hideWait();
        }

        public void showInputControl(string title, Control control)
        {
            InputContainer cont = new InputContainer(title, control);
            inputLines.Add(cont);
            wrapPanel.Children.Add(cont);
            // Label width changes feed the label maximum and content width changes feed the
            // content maximum, so the two columns are sized separately.
            cont.lblTitle.SizeChanged += new System.Windows.SizeChangedEventHandler(InputSizeChanged);
            control.SizeChanged += new System.Windows.SizeChangedEventHandler(inputContentSizeChanged);
            // Forces a layout pass now so the new row's size events fire right away.
            this.UpdateLayout();//Updating Layout
        }

        /// <summary>
        /// Example: rows whose contents report widths 200 and then 260 leave the maximum at 260,
        /// and each visible container is widened to 260; containers whose own Visibility is not
        /// Visible are skipped, and a width of 0 is ignored by fitContentSize.
        /// </summary>
        private void inputContentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width > InputContentMaxSize)
            {
                InputContentMaxSize = e.NewSize.Width;
            }
            foreach (InputContainer cont in inputLines) { if (cont.Visibility == Visibility.Visible) cont.fitContentSize(InputContentMaxSize); }
            this.UpdateLayout();//Updating Layout            

        }
        /// <summary>
        /// Same widening rule as for content, applied to the title labels so every visible row's
        /// label matches the widest one seen.
        /// </summary>
        private void InputSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width > InputLblMaxSize)
            {
                InputLblMaxSize = e.NewSize.Width;
            }
            foreach (InputContainer cont in inputLines) { if (cont.Visibility == Visibility.Visible) cont.fitLabelSize(InputLblMaxSize); }
            this.UpdateLayout();//Updating Layout

        }

        /// <summary>
        /// Result controls are appended after the existing rows as they are, without an
        /// InputContainer, so they take no part in the column sizing.
        /// </summary>
        public void showResultControl(Control control)
        {
            wrapPanel.Children.Add(control);
        }

        public void showTitle(string title)
        {
            lblTitle.Content = title;
        }

        internal IBusyControl BusyControl
        {
            get { return this.busyIndicator; }
            set { this.busyIndicator = value; }
        }

        /// <summary>
        /// Each call appends another ErrorContainer; panels pile up until removeAllItems clears the
        /// wrap panel.
        /// </summary>
        public void showErrorDetail(ErrorDetail data)
        {
            wrapPanel.Children.Add(new ErrorContainer(data));
        }

        #endregion



        #region IActionControlBase Members


        public void showBackExecuteButton(IClickable callback, string title)
        {
            // The label is StringGenerator's translation of "#Back", not the title argument.
            setNavigationButtonVisible(btnBack, StringGenerator.translateString("#Back"), callback);
        }

        public void showExitExecuteButton(IClickable callback, string title)
        {
           // The label is StringGenerator's translation of "#Exit", not the title argument.
           setNavigationButtonVisible(btnExit, StringGenerator.translateString("#Exit"), callback);
        }
        #endregion
    }
}
