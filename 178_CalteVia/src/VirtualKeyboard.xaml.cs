/*
 * A full on-screen keyboard window in which key presses append their label text to a private
 * buffer and raise change notifications for the bound display. Shift toggles the case of the
 * letter keys in place, and Enter closes the modal dialog with true. Result is the bound,
 * optionally masked view of the buffer, while getValue and setValue work on the raw text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using JaltaNex;


namespace CalteVia
{
    /// <summary>
    /// Interaction logic for VirtualKeyboard.xaml
    /// </summary>
    public partial class VirtualKeyboard :Window,INotifyPropertyChanged,IKeyboardImp
    {
        private bool _showNumericKeyboard;
        private string _result;
        public bool ShowNumericKeyboard
        {
            get { return _showNumericKeyboard; }
            set { _showNumericKeyboard = value;
            OnPropertyChanged("ShowNumericKeyboard"); }
        }
        public String Result 
        {
             get { 
                 // When masked, it shows one asterisk per character, so "abc" appears as "***".
                 if(hide){
                     string r = "";
                     for(int i=0;i<_result.Length;i++){
                         r +="*";
                     }
                     return r;

                 }
                 return _result;
             }
             private set { _result = value; OnPropertyChanged("Result"); }
             }
        
        /// <summary>
        /// Unlike the keypads, this window starts unmasked, but ShowDialog still overwrites it from
        /// the password flag.
        /// </summary>
        bool hide=false;

        public VirtualKeyboard(Window wndOwner)
        {
            InitializeComponent();
            Owner=wndOwner;
            this.DataContext = this;
            Result = "";
            btnEnter1.Content=btnEnter2.Content = StringGenerator.translateString("#Enter");
              
        }
        public VirtualKeyboard()
        {
            InitializeComponent();
            this.DataContext = this;
            Result = "";
            btnEnter1.Content = btnEnter2.Content = StringGenerator.translateString("#Enter");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                switch (btn.CommandParameter.ToString())
                {
                    case "LSHIFT":
                        // Shift walks every button in each Grid directly under AlfaKeyboard and
                        // flips single-character labels. A label matching the uppercase class is
                        // lowered with the current culture, and one matching the lowercase class
                        // is raised. Longer labels, and characters matching neither class, keep
                        // their text.
                        Regex r = new Regex(@"[A-Z-ĞÜŞİÖÇ]"),
                            r2 = new Regex(@"[a-z-ğüşiöç]");
                        foreach (UIElement elem in AlfaKeyboard.Children)
                        {
                            Grid grd = elem as Grid;
                            if (grd != null)
                            {
                                foreach (UIElement elem2 in grd.Children)
                                {
                                    Button newbtn = elem2 as Button;
                                    if (newbtn != null)
                                    {
                                        if (newbtn.Content.ToString().Length == 1)
                                        {
                                            if (r.Match(newbtn.Content.ToString()).Success)
                                                newbtn.Content = newbtn.Content.ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture);
                                            else if (r2.Match(newbtn.Content.ToString()).Success)
                                                newbtn.Content = newbtn.Content.ToString().ToUpper();
                                        }

                                    }

                                }
                            }
                        }
                        break;
                    // Alt and Ctrl are recognised but do nothing, so their labels never reach the
                    // buffer.
                    case "ALT":
                    case "CTRL":
                        break;
                    // Only Enter sets DialogResult here, and there is no Esc case, so the dialog
                    // returns false only when the window is closed some other way.
                    case "RETURN":
                        DialogResult = true;
                        break;
                    case "BACK":
                        // Removes the last character only when one exists, so Back on an empty
                        // buffer just refreshes the display.
                        if (_result.Length > 0)
                            _result = _result.Remove(_result.Length - 1);
                        OnPropertyChanged("Result");
                        break;
                    default:
                        // Every other key appends its current label, so after Shift the case shown
                        // on the key is the case that gets typed.
                        _result += btn.Content.ToString();
                        OnPropertyChanged("Result");
                        break;
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

		public string getValue() {   return   _result; }
        /// <summary>
        /// Writes the buffer without a change notification, and the base class calls it before the
        /// window is shown.
        /// </summary>
        public void setValue(string value){   _result=value; }
        public bool? ShowDialog(bool password)
        {
            this.hide = password;
            return base.ShowDialog();
        }
        public void setTitle(string title)
        {
            this.lblTitle.Content = title;
        }
    }
}
