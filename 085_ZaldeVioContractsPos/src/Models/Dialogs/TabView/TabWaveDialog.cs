/*
 * A serializable request and reply for a tab dialog. The request gives a title, a mode and two
 * paths, and the reply returns a command with an order key, an amount and the selected path.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.TabView
{
    [Serializable]
    [DataContract]
    public class TabWaveDialog
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public TabWaveDialogMode Mode { get; set; }

        [DataMember]
        public string WavesPath { get; set; }

        [DataMember]
        public string ConsolidateTabPath { get; set; }
    }

    [Serializable]
    [DataContract]
    public class TabWaveDialogResponse
    {
        [DataMember]
        public TabWaveDialogCommand Command { get; set; }

        /// <summary>
        /// Marked DataMember, so under the data contract serializer this and the next two values are
        /// sent.
        /// </summary>
        [DataMember]
        public string OrderKey { get; set;  }

        /// <summary>
        /// The amount travels as a string rather than a number, so any parsing happens outside
        /// these types.
        /// </summary>
        [DataMember]
        public string Amount { get; set; }

        [DataMember]
        public string SelectedTabWavePath { get; set; }
    }
}
