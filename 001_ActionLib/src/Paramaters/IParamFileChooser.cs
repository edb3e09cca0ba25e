/*
 * Wraps a FileChooser control as a parameter, passing the extension, text and focus straight
 * through.
 */
using System.Windows.Controls;
using JaltaNex.Action;

namespace ActionLib.Paramaters
{
    public class IParamFileChooser : ParamaterBase
    {
        private Controls.FileChooser fileChooser = null;

        public IParamFileChooser()
        {
            fileChooser = new Controls.FileChooser();
        }

        public void setExtension(string ext)
        {
            // Passes the extension on to the chooser, which decides how it is used.
            fileChooser.setExtension(ext);
        }

        public override Control getControl()
        {
            return fileChooser;
        }

        public override string getValue()
        {
            // Reads the chooser's text back as the value.
            return fileChooser.getText();
        }

        protected override void focus()
        {
            fileChooser.focus();
        }

        public override void setValue(string value)
        {
            fileChooser.setText(value);
        }
    }
}
