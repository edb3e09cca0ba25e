/*
 * Base for one input of an action, pairing a control and string value supplied by a subclass with
 * an ID, title, optional validator and the ID of a virtual keyboard. showVirtaulKB edits the value
 * through that keyboard, and enable and disable switch the control's visibility together with
 * IsEnabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JaltaNex.Interaction.KeyBoard;
using JaltaNex;
using Encore.Log;
using JaltaNex.Log;

namespace JaltaNex.Action
{
    public abstract class ParamaterBase
    {
        public abstract Control getControl();
        public abstract string getValue();
        public bool IsEnabled
        {
            get { return _isEnable; }
            set { _isEnable = value; }
        }
        public IParamClickHandler IParamClick;
        public bool HideKeyBoardInput = false;
        private IValidatable validator;
        public IValidatable Validator
        {
            get { return validator; }
            set { validator = value; }
        }
        private IKeybordBase keyboard;
        private string keyboardID;
        internal string KeyBoardID
        {
            get { return keyboardID; }
            set { keyboardID = value; }
        }
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        private int id;
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        internal void showVirtaulKB()
        {
            // The keyboard is looked up on every call, so a manager that is disabled or lacks this
            // ID yields an empty keyboard rather than null.
            keyboard = KeyBoardManager.Instance.getById(KeyBoardID);
            keyboard.reset();
            keyboard.setInitialValue(getValue());
            keyboard.setTitle(StringGenerator.translateString(Title));
            // The value changes only when the dialog returns true; otherwise the current value is
            // kept.
            if (keyboard.showDialog(HideKeyBoardInput))
                setValue(keyboard.getValue());
        }

        internal void setKeyBoard(IKeybordBase keyboard)
        {
            // A null argument is replaced by an empty keyboard, so the field is never null after
            // this call.
            if (keyboard == null)
                this.keyboard = new EmptyKeyboard();
            else
                this.keyboard = keyboard;
        }
        public abstract void setValue(string value);
        protected abstract void focus();
        internal void setFocus()
        {
            focus();
        }
        private bool _isEnable = true;
        public void enable()
        {
            getControl().Visibility = Visibility.Visible;
            IsEnabled = true;
        }
        public void disable()
        {
            // Collapsed rather than Hidden, so the control also gives up its layout space.
            getControl().Visibility = Visibility.Collapsed;
            IsEnabled = false;
        }
    }
   
}
