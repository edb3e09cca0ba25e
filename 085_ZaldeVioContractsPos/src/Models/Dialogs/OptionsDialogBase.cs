/*
 * Gives dialogs a selectable option list. The non-generic abstract class lets callers select and
 * read options without knowing the option type, and the generic class stores the typed list and
 * enforces single or multiple selection. Set AllowMultipleSelection before adding or selecting,
 * because AddOption and SelectOption both read it at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs
{
    [Serializable]
    [DataContract]
    public abstract class OptionsDialogBase : DialogBase
    {
        protected OptionsDialogBase(int? buttonsLimit = null) : base(buttonsLimit)
        {
        }

        public abstract void SelectOption(int optionIndex);

        public abstract IEnumerable<int> SelectedOptionsIndexes { get; }

        public abstract IEnumerable<DialogOptionBase> SelectedOptions { get; }
    }

    [Serializable]
    [DataContract]
    public class OptionsDialogBase<T> : OptionsDialogBase
        where T : DialogOptionBase
    {
        [DataMember]
        private List<T> _options;

        public OptionsDialogBase(int? buttonsLimit = null) : base(buttonsLimit)
        {
            _options = new List<T>();
        }

        [DataMember]
        public bool AllowMultipleSelection { get; set; }

        public IEnumerable<T> Options
        {
            get { return _options; }
        }

        [DataMember]
        public bool AllowHorizontalScroll { get; set; }

        public void AddOption(T option)
        {
            if (option.IsSelected)
                if (!AllowMultipleSelection)
                    _options.Each(b => b.IsSelected = false);

            _options.Add(option);
        }

        /// <summary>
        /// Out-of-range indexes are ignored. In single mode every option is cleared before the
        /// toggle, so a selectable target always ends selected. For example, with option 1
        /// selected, SelectOption(1) keeps it selected. In multiple mode the target flips.
        /// </summary>
        public override void SelectOption(int optionIndex)
        {
            if (optionIndex < 0 || optionIndex > _options.Count - 1) return;

            if (!AllowMultipleSelection)
                _options.Each(b => b.IsSelected = false);

            _options[optionIndex].IsSelected = !_options[optionIndex].IsSelected;
        }

        /// <summary>
        /// A lazy query over the current state, so selections [false, true, true] yield 1 and 2.
        /// </summary>
        public override IEnumerable<int> SelectedOptionsIndexes
        {
            get { return Options.Select((option, index) => new {Index = index, option.IsSelected}).Where(b => b.IsSelected).Select(b => b.Index); }
        }

        public override IEnumerable<DialogOptionBase> SelectedOptions
        {
            get { return Options.Where(b => b.IsSelected); }
        }
    }
}
