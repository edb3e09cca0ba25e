using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.ScreenDb.Model
{
    /// <summary>
    /// A POS screen button as stored in the screen database (read by 085's ScreenButton).
    /// </summary>
    [Serializable]
    [DataContract]
    public class Button
    {
        public Button()
        {
            Actions = new HashSet<Action>();
            Languages = new HashSet<Language>();
        }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public int ColSpan { get; set; }

        [DataMember]
        public int RowSpan { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string FontColor { get; set; }

        [DataMember]
        public string FontColorClicked { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public string BackgroundColorClicked { get; set; }

        [DataMember]
        public string Image { get; set; }

        [DataMember]
        public string ImageClicked { get; set; }

        [DataMember]
        public int? Category { get; set; }

        [DataMember]
        public int? KeyScan { get; set; }

        [DataMember]
        public int? KeyShift { get; set; }

        [DataMember]
        public string Sound { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public bool OutageModeButtonDisabled { get; set; }

        [DataMember]
        public ISet<Action> Actions { get; set; }

        [DataMember]
        public ISet<Language> Languages { get; set; }
    }
}
