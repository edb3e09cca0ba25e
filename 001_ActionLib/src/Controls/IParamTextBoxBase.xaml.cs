/*
 * Hosts either a plain text box or a password box in a content slot and exposes it through the
 * ITextInputable field. Callers can then read, write and focus the text without knowing which kind
 * it is. The parameterless constructor uses the plain box. A mouse-up on the box goes to the click
 * listener when one is set.
 */
using ActionLib.Paramaters;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActionLib.Controls
{
    /// <summary>
    /// Interaction logic for IParamTextBoxBase.xaml
    /// </summary>
    public partial class IParamTextBoxBase : UserControl
    {
        private IControlClickable clickListener;
        public ITextInputable Itextbox;

        public IParamTextBoxBase()
        {
            InitializeComponent();
            NormalTextBox tb = new NormalTextBox();
            textboxContent.Content = tb;
            Itextbox = tb;
            this.UpdateLayout();
        }

        public IParamTextBoxBase(TextBoxType type)
        {
            InitializeComponent();
            // Any type other than TEXT, PASSWORD included, gets the password box.
            if (type == TextBoxType.TEXT)
            {
                NormalTextBox tb = new NormalTextBox();
                textboxContent.Content = tb;
                Itextbox = tb;
            }
            else
            {
                CustomPassWordBox tb = new CustomPassWordBox();
                textboxContent.Content = tb;
                Itextbox = tb;
            }
            this.UpdateLayout();
        }

        private void txtBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (clickListener != null) clickListener.onClick();
        }
    }
}
