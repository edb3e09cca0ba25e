using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.ScreenNumpad {
    /// <summary>
    /// Representation of a Numpad.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScreenNumpad {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenNumpad"/> class.
        /// </summary>
        public ScreenNumpad() {
            // All four displays start non-null, so their members can be set directly on a new
            // numpad. CurrencySymbol gets no instance and stays null until set, and Behavior
            // starts at its zero value. Deserialized instances skip this constructor.
            TopLeftDisplay = new TextContainer();
            TopRightDisplay = new TextContainer();
            BottomLeftDisplay = new TextContainer();
            BottomRightDisplay = new TextContainer();
        }

        /// <summary>
        /// Behavior that the numpad has to perform.
        /// </summary>
        [DataMember]
        public ScreenNumpadBehavior Behavior { get; set; }

        /// <summary>
        /// The top left display info.
        /// </summary>
        [DataMember]
        public TextContainer TopLeftDisplay { get; set; }

        /// <summary>
        /// The top right display info.
        /// </summary>
        [DataMember]
        public TextContainer TopRightDisplay { get; set; }

        /// <summary>
        /// The bottom left display info.
        /// </summary>
        [DataMember]
        public TextContainer BottomLeftDisplay { get; set; }

        /// <summary>
        /// The bottom right display info.
        /// </summary>
        [DataMember]
        public TextContainer BottomRightDisplay { get; set; }

        /// <summary>
        /// Flags whether the user had interaction with the numpad.
        /// </summary>
        [DataMember]
        public bool HadInteraction { get; set; }

        /// <summary>
        /// Represents the symbol used for the currency.
        /// </summary>
        [DataMember]
        public TextContainer CurrencySymbol { get; set; }
    }
}
