/*
 * Window exposing a public Receipt instance, created along with the window, that callers can read
 * or replace.
 */
using TalvaBex;
using System.Windows;
using System.Windows.Controls;

namespace TestGUI
{
    /// <summary>
    /// Interaction logic for ReceiptReader.xaml
    /// </summary>
    public partial class ReceiptReader : Window
    {
        public TalvaBex.Receipt Receipt = new Receipt();

        public ReceiptReader()
        {
            InitializeComponent();
        }
    }
}
