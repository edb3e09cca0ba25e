/*
 * A serializable options dialog whose options each hold left, right and detail text, capped at
 * seven buttons. It exposes the detail of the first selected option and lets callers replace one
 * option's detail by its position.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.Detail
{
    [Serializable]
    [DataContract]
    public class DetailDialog : OptionsDialogBase<DetailDialogOption>
    {
        public DetailDialog()
            : base(7)
        {
            Title = new TextContainer();
            Info = new TextContainer();
        }

        [DataMember]
        public DetailDialogType Type { get; set; }

        [DataMember]
        public TextContainer Title { get; set; }

        [DataMember]
        public TextContainer Info { get; set; }

        /// <summary>
        /// Returns null when nothing is selected, and otherwise the Detail of the first selected
        /// option in list order. Several options can be selected when multiple selection is
        /// allowed.
        /// </summary>
        public TextContainer SelectedDetail
        {
            get
            {
                if (SelectedOptions.Any())
                {
                    var selectedOption = SelectedOptions.Select(b => b as DetailDialogOption).FirstOrDefault();
                    if (selectedOption != null)
                    {
                        return selectedOption.Detail;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// An out-of-range index is ignored, so with three options, index 3 or -1 changes nothing.
        /// </summary>
        public void UpdateOptionDetail(int optionIndex, TextContainer detail)
        {
            if (optionIndex < 0 || optionIndex >= Options.Count())
                return;

            // The array holds the same option objects as the list, so setting Detail changes the
            // stored option.
            Options.ToArray()[optionIndex].Detail = detail;
        }
    }

    [Serializable]
    [DataContract]
    public class DetailDialogOption : DialogOptionBase
    {
        [DataMember]
        public TextContainer Left { get; set; }

        [DataMember]
        public TextContainer Right { get; set; }

        [DataMember]
        public TextContainer Detail { get; set; }
    }
}
