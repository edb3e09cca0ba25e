/*
 * Builds a pick-list dialog model for the POS service and keeps, in a parallel list, the caller's
 * response code for each button in the order the buttons were added. Callers construct it, add
 * options and buttons, pass GetCorePickListDialog on, and then map the pressed button's index back
 * through GetResponseCode.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PickList;

namespace ZaldeVio.Drivers.Pos.Ui.Dialog
{
    public class PickListDialogData
    {
        /// <summary>
        /// Holds the button ids by position, so entry i belongs to the i-th button added to the
        /// core dialog.
        /// </summary>
        private List<int> _buttonList;
        private PickListDialog _corePickListDialog;

        public PickListDialogData()
        {
            _corePickListDialog = new PickListDialog();
            _buttonList = new List<int>();
        }
        
        public PickListDialogData(int timeout, bool allowMultipleSelection,
                                                        string message, bool allowHorizontalScroll)
        {
            _corePickListDialog = new PickListDialog();
            // The timeout is read as milliseconds, so 30000 becomes a 30-second TimeSpan.
            _corePickListDialog.Timeout = TimeSpan.FromMilliseconds(timeout);
            _corePickListDialog.AllowMultipleSelection = allowMultipleSelection;
            _corePickListDialog.Message = new TextContainer() { Value = message };
            _corePickListDialog.AllowHorizontalScroll = allowHorizontalScroll;
            _buttonList = new List<int>();
        }

        public void AddOption(string option, bool isSelected, bool isSelectable)
        {
            _corePickListDialog.AddOption(new PickListDialogOption()
            {
                Value = option,
                IsSelected = isSelected,
                IsSelectable = isSelectable
            });
        }

        public void AddButton(string text, int buttonId)
        {
            _corePickListDialog.AddButton(new Button() { Text = text });
            _buttonList.Add(buttonId);
        }

        public PickListDialog GetCorePickListDialog()
        {
            return _corePickListDialog;
        }

        /// <summary>
        /// An index outside 0 to Count-1 returns 0, the same value as
        /// DialogResponseCode.DialogBoxError. For example, with two buttons, index 2 returns 0.
        /// </summary>
        public int GetResponseCode(int buttonIndex)
        {
            if (buttonIndex >= 0 && _buttonList.Count > buttonIndex)
                return _buttonList[buttonIndex];
            return 0;
        }

    }
}
