/*
 * A money entry keypad. Each digit press rebuilds the amount from its digits with a comma before
 * the last two, so typed digits shift in from the right. Enter closes the modal dialog with true
 * and Esc with false. Result is the bound, optionally masked view of the buffer, while getValue
 * returns the raw formatted text.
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
    /// Interaction logic for MoneyKeyPad.xaml
    /// </summary>
    public partial class MoneyKeyPad : Window,INotifyPropertyChanged,IKeyboardImp
    {
        private string _result;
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
        /// Masked by default until ShowDialog applies the password flag.
        /// </summary>
        bool hide=true;
        public MoneyKeyPad(Window wndOwner)
        {
            InitializeComponent();
            Owner=wndOwner;
            this.DataContext = this;
            Result = "";
            btnEnter.Content = StringGenerator.translateString("#Enter");
            buttonEsc.Content = StringGenerator.translateString("#Esc");
        }
		
		public MoneyKeyPad()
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
            string f = "";
            switch (btn.CommandParameter.ToString())
            {
                case "ESC":
                    DialogResult = false;
                    return;
                case "RETURN":
                    DialogResult = true;
                    return;
                case "BACK":
                    if (_result.Length > 0)
                    {
                        // Back strips the comma, drops the last digit and reformats, so 12,34
                        // becomes 1234, then 123, then 1,23.
                        f = _result.Replace(",", "");
						if(f.Length>0)
							_result = getMoneyFormat(f.Remove(f.Length - 1));
                    }
                    OnPropertyChanged("Result");
                    return;
            }
            // A press appends to the comma-free digits and reformats. From the empty starting
            // buffer, pressing 5 gives 0,05, then 7 gives 0,57 (digits 0057 trimmed to 57), then 3
            // gives 5,73.
            f = _result.Replace(",","") + btn.Content.ToString();
            _result=getMoneyFormat(f);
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
        /// Writes the buffer unformatted and without notification, and later key presses strip
        /// commas from whatever was set and reformat it.
        /// </summary>
        public void setValue(string value){   _result=value; }
        public bool? ShowDialog(bool password)
        {
            this.hide = password;
            return base.ShowDialog();
        }

        public void setTitle(string title){
            this.lblTitle.Content=title;
        }

        /// <summary>
        /// Leading zeros are trimmed first, and an empty or non-digit remainder yields 0,00. Three
        /// or more digits split before the last two, so 12345 becomes 123,45, while one or two
        /// digits are padded, so 7 becomes 0,07 and 42 becomes 0,42.
        /// </summary>
        private string getMoneyFormat(string value)
        {
            string sRet = "0,00";
            string tempvalue = value.Replace(",", "");
            string sValue = tempvalue.TrimStart(new Char[] { '0' });
            if (sValue.Length > 0 && IsAllDigit(sValue))
            {
                if (sValue.Length >= 3)
                {
                    sRet = sValue.Substring(0, sValue.Length - 2) + "," + sValue.Substring(sValue.Length - 2);
                }
                else
                {
                    sRet = sValue.Substring(0, 0).PadLeft(1, '0') + "," + sValue.Substring(0).PadLeft(2, '0');
                }
            }
            return sRet;
        }

        /// <summary>
        /// Returns true for an empty string, which is why getMoneyFormat checks the length
        /// separately.
        /// </summary>
        private bool IsAllDigit(string controlText)
        {
            foreach (char c in controlText)
            {
                if (!char.IsDigit(c)) return false;
            }
            return true;
        }

		
    }
}
