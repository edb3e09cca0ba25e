/*
 * Editable row model for a drop-down item. A row is built either from a stored DropDownItem or as
 * a blank row at a given position. It marks itself as edited whenever Order, DisplayName or Value
 * is set.
 */
using System.Linq.Expressions;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    public class DropdownGridItemViewModel : ViewModelBase
    {
        private string _displayName;
        private int _order;
        private string _value;
        private bool _unsavedChanges;

        /// <summary>
        /// Copies the stored item's fields straight into the backing fields, so a loaded row starts
        /// with UnSavedChanges false.
        /// </summary>
        public DropdownGridItemViewModel(DropDownItem item)
        {
            _order = item.Order;
            _displayName = item.DisplayName;
            _value = item.Value;
        }
        /// <summary>
        /// Creates an empty row at the given order, using empty strings rather than null for the
        /// text fields.
        /// </summary>
        public DropdownGridItemViewModel(int order)
        {
            _order = order;
            _displayName = string.Empty;
            _value = string.Empty;
        }

        public bool UnSavedChanges
        {
            get
            {
                return _unsavedChanges;
            }
            set
            {
                _unsavedChanges = value;
                OnPropertyChanged(() => UnSavedChanges);
            }
        }

        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;                
                // Marks the row as edited even when the new value equals the old one. The flag is
                // written through the field, so only Order's change is announced and no
                // UnSavedChanges notification is raised.
                _unsavedChanges = true;
                OnPropertyChanged(() => Order);
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;                
                _unsavedChanges = true;
                OnPropertyChanged(() => DisplayName);
            }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;                
                _unsavedChanges = true;
                OnPropertyChanged(() => Value);
            }
        }
    }
}
