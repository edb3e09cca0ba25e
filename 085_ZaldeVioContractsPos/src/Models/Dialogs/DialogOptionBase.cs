/*
 * Holds selection state for one dialog option and keeps a non-selectable option from being
 * selected. Clearing IsSelectable also clears IsSelected, and IsSelected stays false while
 * selection is disabled.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs
{
    [Serializable]
    [DataContract]
    public class DialogOptionBase
    {
        [DataMember] private bool _isSelected;

        [DataMember] private bool _isSelectable;

        /// <summary>
        /// New options start selectable, so IsSelected can be set right away.
        /// </summary>
        public DialogOptionBase()
        {
            _isSelectable = true;
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelectable)
                {
                    _isSelected = value;
                }
                else
                {
                    _isSelected = false;
                }
            }
        }

        public bool IsSelectable
        {
            get { return _isSelectable; }
            set
            {
                _isSelectable = value;
                if (!_isSelectable)
                {
                    IsSelected = false;
                }
            }
        }
    }
}
