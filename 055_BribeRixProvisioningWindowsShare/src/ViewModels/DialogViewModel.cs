/*
 * Backs a modal dialog whose buttons each carry a value of type TResult. Callers set Title,
 * Details and Style, add buttons in the order they should appear, and then show the dialog. Every
 * button is wired to the one shared ButtonClickCommand, which stores the clicked button's value in
 * Result and runs the close-dialog command. Reading Result after the modal window returns gives
 * the choice, or default(TResult) if no button was clicked.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using log4net;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Helpers;

namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    public class DialogViewModel<TResult> : ViewModelBase
    {
        private ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ICommand _buttonClickCommand;
        private string _title;
        private string _details;
        private TResult _result;
        private MessageBoxImage _style;
        /// <summary>
        /// Kept in insertion order, so the order of AddButton calls sets the button order.
        /// </summary>
        private ObservableCollection<DialogButtonViewModel<TResult>> _buttons;

        /// <summary>
        /// Gets or sets the title to show in the dialog.
        /// </summary>
        public string Title
        {
            get { return _title; }
            // Title, Details and Style raise no change notification, so they should be set before
            // the dialog is bound to a window.
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets the message to show in the message box.
        /// </summary>
        public string Details
        {
            get { return _details; }
            set { _details = value; }
        }

        /// <summary>
        /// Gets the Result from the user clicking a button.
        /// </summary>
        public TResult Result
        {
            get { return _result; }
            // Written only by ButtonClickCommand, so it stays default(TResult) until a button is
            // clicked: MessageBoxResult.None for MessageBoxResult dialogs and 0 for int dialogs.
            private set { _result = value; }
        }

        /// <summary>
        /// Gets or sets the icon to show in the message box.
        /// </summary>
        public MessageBoxImage Style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// Gets a list of buttons to show in the message box.
        /// </summary>
        public ObservableCollection<DialogButtonViewModel<TResult>> Buttons
        {
            get { return _buttons; }
            private set { _buttons = value; }
        }

        public DialogViewModel()
        {
            // Created here so buttons can be added right after construction.
            Buttons = new ObservableCollection<DialogButtonViewModel<TResult>>();
        }

        /// <summary>
        /// Adds a button not marked as default, whose value becomes Result when it is clicked.
        /// </summary>
        public void AddButton(string caption, TResult value)
        {
            Buttons.Add(new DialogButtonViewModel<TResult>
                        {
                            Caption = caption,
                            Value = value,
                            ButtonClickCommand = ButtonClickCommand
                        });
        }

        /// <summary>
        /// Same as AddButton, but also sets IsDefault so the caller chooses which button is the
        /// default.
        /// </summary>
        public void AddButtonYesNo(string caption, TResult value, bool isDefault)
        {
            Buttons.Add(new DialogButtonViewModel<TResult>
                        {
                            Caption = caption,
                            Value = value,
                            IsDefault = isDefault,
                            ButtonClickCommand = ButtonClickCommand
                        });
        }

        public ICommand ButtonClickCommand
        {
            get
            {
                // Built on first read and then reused, so every button shares one command instance
                // tied to this dialog.
                _buttonClickCommand = _buttonClickCommand ?? new ParameterCommand(sender =>
                    {
                        // The command parameter must be the button's own view model; anything else
                        // is logged, Result is left unchanged and this path does not close the
                        // dialog.
                        var button = sender as DialogButtonViewModel<TResult>;

                        if (button != null)
                        {
                            // Result is stored before closing so it is already set when the modal
                            // call returns to the caller.
                            Result = button.Value;
                            Commands.CloseDialog.Execute(null);
                        }
                        else
                        {
                            _log.Warn("ButtonClickCommand invoked for something that wasn't a DialogButtonViewModel!");
                        }
                    });

                return _buttonClickCommand;
            }
        }
    }
}
