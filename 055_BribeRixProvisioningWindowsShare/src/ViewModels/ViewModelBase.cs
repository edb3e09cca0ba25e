/*
 * Shared base for view models that raises property change events from lambda selectors and builds
 * the standard modal dialogs. Each Show helper fills a DialogViewModel with a style, title, text
 * and buttons, then passes it to ShowDialog, which blocks until the window closes. The question
 * helpers then return the dialog's Result. The message given to ShowError, ShowWarning and
 * ShowInfo is a composite format string used for both the log entry and the dialog text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Starts true, and its setter raises no change notification.
        /// </summary>
        private bool _showSidebar = true;

        public ViewModelBase()
        {
        }

        /// <summary>
        /// Raises a change notification indicating that a property value has changed.
        /// </summary>
        /// <typeparam name="TValue">The type of the property being changed.</typeparam>
        /// <param name="propertySelector">An expression identifying the property that is changing.</param>
        protected void OnPropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            // Only a plain member access yields a name, such as () => Order giving "Order"; any
            // other expression body returns without raising an event.
            var body = propertySelector.Body as MemberExpression;
            if (body == null)
            {
                return;
            }

            this.OnPropertyChanged(body.Member.Name);
        }

        /// <summary>
        /// Event raised when a property value has changed.
        /// </summary>
        /// <param name="name">The name of the property that just changed.</param>
        private void OnPropertyChanged(string name)
        {
            // Copied to a local so that a handler removed after the null check cannot cause a null
            // reference during the call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void ShowDialog<T>(DialogViewModel<T> dialog)
        {
            // Runs the fade-out command with this dialog before the window opens.
            Commands.FadeOut.Execute(dialog);
            var window = Application.Current.MainWindow;
            
            // When the main window is active, it becomes the owner and the dialog is centred on
            // it; otherwise the dialog has no owner and is centred on the screen.
            if (window.IsActive)
            {
                var dialogWindow = new DialogWindow {
                            DataContext = dialog,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            Owner = Application.Current.MainWindow
                        };
                
                // Blocks until the dialog closes, so callers can read Result right after this
                // returns.
                dialogWindow.ShowDialog();
            }
            else
            {
                var dialogWindow = new DialogWindow {
                            DataContext = dialog,
                            WindowStartupLocation = WindowStartupLocation.CenterScreen
                        };
                
                dialogWindow.ShowDialog();
            }
        }

        protected void ShowError(string title, string errorMessage, params object[] parameters)
        {
            try
            {
                // For example, ShowError("Load failed", "Missing {0}", "a.xml") logs the error and
                // shows "Missing a.xml".
                _log.ErrorFormat(errorMessage, parameters);

                var dialog = new DialogViewModel<MessageBoxResult>
                             {
                                 Style = MessageBoxImage.Hand,
                                 Title = title,
                                 Details = string.Format(errorMessage, parameters)
                             };
                dialog.AddButtonYesNo("OK", MessageBoxResult.OK, true);

                ShowDialog(dialog);
            }
            catch
            {
                // Any failure in this method, such as a format error from unescaped braces or a
                // missing main window, is swallowed here and logged with a fixed message, so the
                // exception does not reach the caller.
                _log.Error("Error occurred while provisioning.");
            }
        }

        protected void ShowWarning(string title, string warningMessage, params object[] parameters)
        {
            // Unlike ShowError, this has no try/catch, so a bad format string or a dialog failure
            // reaches the caller.
            _log.WarnFormat(warningMessage, parameters);

            var dialog = new DialogViewModel<MessageBoxResult>
                         {
                             Style = MessageBoxImage.Exclamation,
                             Title = title,
                             Details = string.Format(warningMessage, parameters)
                         };
            // AddButton leaves OK unmarked as default, unlike the OK button in ShowError.
            dialog.AddButton("OK", MessageBoxResult.OK);

            ShowDialog(dialog);
        }

        protected void ShowInfo(string title, string message, params object[] parameters)
        {
            _log.InfoFormat(message, parameters);

            var dialog = new DialogViewModel<MessageBoxResult>
                         {
                             Style = MessageBoxImage.Asterisk,
                             Title = title,
                             Details = string.Format(message, parameters)
                         };
            dialog.AddButton("OK", MessageBoxResult.OK);

            ShowDialog(dialog);
        }

        protected MessageBoxResult ShowYesNoQuestion(string title, string question, string yesButton, string noButton)
        {
            var dialog = new DialogViewModel<MessageBoxResult>
                         {
                             Style = MessageBoxImage.Question,
                             Title = title,
                             Details = question
                         };
            
            // No is added before Yes, so the buttons read No then Yes and neither is default;
            // closing without a click returns MessageBoxResult.None.
            dialog.AddButton(noButton, MessageBoxResult.No);
            dialog.AddButton(yesButton, MessageBoxResult.Yes);

            ShowDialog(dialog);
            return dialog.Result;
        }

        protected MessageBoxResult ShowYesNoDefaultQuestion(string title, string question, string yesButton, string noButton)
        {
            var dialog = new DialogViewModel<MessageBoxResult>
            {
                Style = MessageBoxImage.Question,
                Title = title,
                Details = question
            };

            dialog.AddButtonYesNo(noButton, MessageBoxResult.No, false);
            // Yes is the button marked as default.
            dialog.AddButtonYesNo(yesButton, MessageBoxResult.Yes, true);

            ShowDialog(dialog);
            return dialog.Result;
        }

        protected int ShowPrompt(string title, string question, IDictionary<int,string> choices, int defaultChoice)
        {
            var dialog = new DialogViewModel<int>
            {
                Style = MessageBoxImage.Question,
                Title = title,
                Details = question
            };

            // Buttons follow the dictionary's enumeration order and the clicked key is returned.
            // Closing without a click returns 0, which cannot be told apart from a choice keyed 0.
            foreach (var choice in choices)
            {
                dialog.AddButton(choice.Value, choice.Key);
            }

            ShowDialog(dialog);
            return dialog.Result;
        }

        protected MessageBoxResult ShowYesNoCancelQuestion(string title, string question, string yesButton, string noButton, string cancelButton)
        {
            var dialog = new DialogViewModel<MessageBoxResult>
            {
                Style = MessageBoxImage.Question,
                Title = title,
                Details = question
            };

            // The buttons read Cancel, No, Yes, and none is marked default.
            dialog.AddButton(cancelButton, MessageBoxResult.Cancel);
            dialog.AddButton(noButton, MessageBoxResult.No);
            dialog.AddButton(yesButton, MessageBoxResult.Yes);

            ShowDialog(dialog);
            return dialog.Result;
        }

        public bool ShowSidebar
        {
            get
            {
                return _showSidebar;
            }
            set
            {
                _showSidebar = value;
            }
        }
    }
}
