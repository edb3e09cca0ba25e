/*
 * A numeric keypad window in which button clicks edit a private text buffer and raise change
 * notifications so the bound display refreshes. Enter closes the modal dialog with true and Esc
 * with false. Result is the bound view of the buffer and is masked when hide is set, while
 * getValue and setValue read and write the raw buffer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using JaltaNex;
namespace CalteVia
{
    /// <summary>
    /// Interaction logic for Keypad.xaml
    /// </summary>
    public partial class Keypad : Window,INotifyPropertyChanged,IKeyboardImp
    {
        private string _result;
        /// <summary>
        /// The masked form returns one asterisk per character, so "123" shows as "***".
        /// </summary>
        public String Result
        {
            get {
                if (hide) {
                    string r = "";
                    for (int i = 0; i < _result.Length; i++) {
                        r += "*";
                    }
                    return r;

                }
                return _result; }
            internal set { _result = value; OnPropertyChanged("Result"); }
        }
        
        /// <summary>
        /// Starts masked, and ShowDialog overwrites it from the password flag before the window
        /// appears.
        /// </summary>
        bool hide=true;
        public Keypad(Window wndOwner)
        {
            InitializeComponent();
            Owner=wndOwner;
            this.DataContext = this;
            Result = "";
            btnEnter.Content = StringGenerator.translateString("#Enter");
            buttonEsc.Content = StringGenerator.translateString("#Esc");
        }

		public Keypad()
        {
            InitializeComponent();
            this.DataContext = this;
            Result = "";
            btnEnter.Content = StringGenerator.translateString("#Enter");
            buttonEsc.Content = StringGenerator.translateString("#Esc");
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // CommandParameter picks the action, and any button whose parameter is not ESC, RETURN
            // or BACK appends its Content text to the buffer.
            switch (btn.CommandParameter.ToString())
            {
                case "ESC":
                    DialogResult = false;
                    return;
                case "RETURN":
                    DialogResult = true;
                    return;
                case "BACK":
                    // Removes the last character only when there is one, so Back on an empty
                    // buffer just refreshes the display.
                    if(_result.Length>0)
                        _result = _result.Remove(_result.Length-1);
                    OnPropertyChanged("Result");
                    return;
            }
            _result += btn.Content.ToString();
            OnPropertyChanged("Result");

        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
		
		public string getValue() {   return   _result; }
        /// <summary>
        /// Writes the buffer without raising PropertyChanged, and the base class calls it before
        /// the window is shown.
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
