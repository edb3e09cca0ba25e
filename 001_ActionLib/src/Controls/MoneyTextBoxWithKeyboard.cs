using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ActionLib.Controls
{
    /// <summary>
    /// Money entry with its own keypad, like TextBoxWithKeyboard. The last two digits are the
    /// decimals ("1250" shows as "12,50"); getText gives the digits alone. When a limit is set
    /// (above 0) and the amount leaves it, the matching message is shown under the box.
    /// </summary>
    public class MoneyTextBoxWithKeyboard : UserControl
    {
        public System.Windows.Controls.Label lblTitle;
        public System.Windows.Controls.Label lblSubTitle;
        public TextBox txtPoint;
        public Grid moneyTextBoxGrid;
        private TextBlock lblMessage;

        public long min;
        public long max;
        public long amount;
        public string minMsg;
        public string maxMsg;
        public string amountMsg;

        public MoneyTextBoxWithKeyboard()
        {
            moneyTextBoxGrid = new Grid();
            for (int i = 0; i < 5; i++)
                moneyTextBoxGrid.RowDefinitions.Add(new RowDefinition { Height = i == 4 ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
            lblTitle = new System.Windows.Controls.Label();
            lblSubTitle = new System.Windows.Controls.Label();
            txtPoint = new TextBox { Margin = new Thickness(2), IsReadOnly = true, TextAlignment = TextAlignment.Right };
            txtPoint.TextChanged += delegate { check(); };
            lblMessage = new TextBlock { Margin = new Thickness(2), TextWrapping = TextWrapping.Wrap };
            UniformGrid keys = new UniformGrid { Columns = 3 };
            foreach (string k in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "00", "0", "←" })
            {
                Button b = new Button { Content = k, Margin = new Thickness(2) };
                b.Click += button_Click;
                keys.Children.Add(b);
            }
            add(lblTitle, 0); add(lblSubTitle, 1); add(txtPoint, 2); add(lblMessage, 3); add(keys, 4);
            Content = moneyTextBoxGrid;
        }

        private void add(UIElement e, int row)
        {
            Grid.SetRow(e, row);
            moneyTextBoxGrid.Children.Add(e);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            string key = (string)((Button)sender).Content;
            string digits = getText();
            if (key == "←")
                digits = digits.Length > 1 ? digits.Substring(0, digits.Length - 1) : "0";
            else
                digits = digits + key;
            setText(digits);
        }

        /// <summary>Digits only, without the decimal comma and leading zeros ("0" when empty).</summary>
        public string getText()
        {
            string digits = (txtPoint.Text ?? "").Replace(",", "").Replace(".", "").TrimStart('0');
            return digits.Length == 0 ? "0" : digits;
        }

        /// <summary>Takes digits, or an amount already written with its comma.</summary>
        public void setText(string text)
        {
            string digits = (text ?? "").Replace(",", "").Replace(".", "").TrimStart('0').PadLeft(3, '0');
            txtPoint.Text = digits.Substring(0, digits.Length - 2) + "," + digits.Substring(digits.Length - 2);
        }

        private void check()
        {
            long value;
            if (!Int64.TryParse(getText(), out value))
                value = 0;
            string msg = "";
            if (max > 0 && value > max)
                msg = maxMsg;
            else if (amount > 0 && value > amount)
                msg = amountMsg;
            else if (min > 0 && value < min)
                msg = minMsg;
            lblMessage.Text = msg ?? "";
        }
    }
}
