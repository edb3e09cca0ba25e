/*
 * Surface that an action screen draws on. It clears its items and places execute, previous, next,
 * back and exit buttons, each with a click callback and a title. It also shows input controls, a
 * result control, a title, error details and a result text flagged as error or not. Its WPF
 * control comes from IControl, and progress display comes from IProgressView.
 */
using JaltaNex.Error;
using JaltaNex.Interaction;
using System;
using System.Windows.Controls;

namespace JaltaNex.ControlBase
{
    public interface IActionControlBase : IControl, IProgressView
    {
        void removeAllItems();
        void showExecuteButton(IClickable callback, String title);
        void showPrevButton(IClickable callback, String title);
        void showNextButton(IClickable callback, String title);
        void showExecutionResult(String text, bool isError);
        void showInputControl(String title, Control control);
        void showResultControl(Control control);
        void showTitle(String title);
        void showErrorDetail(ErrorDetail data);
        void showBackExecuteButton(IClickable callback, string title);
        void showExitExecuteButton(IClickable callback, string title);
    }
}
