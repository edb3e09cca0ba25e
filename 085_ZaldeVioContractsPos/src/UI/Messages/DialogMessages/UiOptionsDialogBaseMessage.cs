/*
 * Generic dialog base that adds a typed option list, limited to UiDialogOptionBase subtypes, plus
 * selection and scroll flags on top of the dialog base's buttons.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Pos.UI.Models.Dialogs;

namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages
{
    public class UiOptionsDialogBaseMessage<T> : UiDialogBaseMessage where T : UiDialogOptionBase
    {
        public UiOptionsDialogBaseMessage(string subTopic, string nodeName, int posId)
            : base(subTopic, nodeName, posId)
        {
            // Options starts empty rather than null, like Buttons in the base.
            Options = Enumerable.Empty<T>();
        }

        /// <summary>
        /// Multi multi select is allowed
        /// </summary>
        public bool AllowMultipleSelection { get; set; }

        public bool AllowHorizontalScroll { get; set; }

        public IEnumerable<T> Options { get; set; }
    }
}
