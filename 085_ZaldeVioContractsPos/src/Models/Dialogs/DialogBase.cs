/*
 * Base for serializable dialogs, holding an optional button cap fixed by each subclass constructor
 * and the ordered button list. Buttons enter only through AddButton, which enforces the cap and
 * the focus rule.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs
{
    [Serializable]
    [DataContract]
    public abstract class DialogBase
    {
        [DataMember]
        private int? _buttonsLimit;

        [DataMember]
        private List<Button> _buttons;

        [DataMember]
        public TimeSpan? Timeout { get; set; }

        [DataMember]
        public int? DefaultButtonIndex { get; private set; }

        [DataMember]
        public string DialogId;

        protected DialogBase(int? buttonsLimit = null)
        {
            _buttonsLimit = buttonsLimit;
            _buttons = new List<Button>();
        }

        public IEnumerable<Button> Buttons
        {
            get { return _buttons; }
        }

        public void AddButton(Button button)
        {
            // A null cap means no limit. With a cap of 3, the fourth call throws before the list
            // changes.
            if (_buttonsLimit != null && _buttons.Count >= _buttonsLimit)
                throw new OverflowException("You can't add more than {0} buttons to this type of dialog".Fmt(_buttonsLimit));

            // A focused new button clears focus on the earlier buttons, so the new one becomes the
            // focused one.
            if (button.IsFocused)
                _buttons.Each(b => b.IsFocused = false);

            _buttons.Add(button);
        }
    }
}
