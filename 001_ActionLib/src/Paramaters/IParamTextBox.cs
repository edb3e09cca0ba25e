/*
 * Wraps a text box whose kind is set by TextBoxType and raises IParamClick when it is pressed.
 * IParamPassWordBox is the same control in password mode, with keyboard input hidden.
 */
using ActionLib.Controls;
using System.Windows.Controls;
using JaltaNex.Action;
using System.Windows.Input;

namespace ActionLib.Paramaters
{
    public class IParamTxtBox : ParamaterBase
    {
        /// <summary>
        /// Fixed at construction; the parameterless constructor uses TEXT.
        /// </summary>
        protected TextBoxType type;
        private IParamTextBoxBase textboxBase;

        public IParamTxtBox()
            : this(TextBoxType.TEXT)
        {
        }

        private void onTextBoxClick(object sender, MouseButtonEventArgs e)
        {
            if (IParamClick != null)
                IParamClick(this);
        }

        public IParamTxtBox(TextBoxType type)
        {
            this.type = type;
            textboxBase = new IParamTextBoxBase(type);
            // PreviewMouseDown is the tunnelling event, so the click is reported before the inner
            // box handles the mouse.
            textboxBase.PreviewMouseDown += new MouseButtonEventHandler(onTextBoxClick);
        }

        public override Control getControl()
        {
            return textboxBase;
        }

        public override string getValue()
        {
            return textboxBase.Itextbox.getText();
        }

        protected override void focus()
        {
            textboxBase.Itextbox.focus();
        }

        public void setText(string text)
        {
            textboxBase.Itextbox.setText(text);
        }

        public override void setValue(string value)
        {
            // A null value leaves the current text unchanged.
            if (value != null)
            {
                setText(value);
            }
        }
    }

    class IParamPassWordBox : IParamTxtBox
    {
        public IParamPassWordBox()
            : base(TextBoxType.PASSWORD)
        {
            // Sets the base flag HideKeyBoardInput for password entry.
            HideKeyBoardInput = true;
        }
    }
}
