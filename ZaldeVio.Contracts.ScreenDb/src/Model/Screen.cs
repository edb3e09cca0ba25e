using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.ScreenDb.Model
{
    /// <summary>
    /// A POS screen as stored in the screen database: its layout type, title, background, timeout flag,
    /// screen actions and buttons (read by 085's Screen).
    /// </summary>
    [Serializable]
    [DataContract]
    public class Screen
    {
        public Screen()
        {
            Actions = new HashSet<Action>();
            Buttons = new List<Button>();
        }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public string BackgroundImage { get; set; }

        /// <summary>
        /// Whether the screen times out.
        /// </summary>
        [DataMember]
        public bool Timeout { get; set; }

        [DataMember]
        public ISet<Action> Actions { get; set; }

        [DataMember]
        public IList<Button> Buttons { get; set; }
    }
}
