using System;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Message to alert when a screen button is pressed
    /// </summary>
    public class PosScreenButtonActionMessage : PosMessageBase
    {
        public const string SubTopic = "ScreenButtonAction";

        public PosScreenButtonActionMessage(string nodeName, Int32 posId)
            : base(SubTopic, nodeName, posId)
        {
            // Empty by default so parameters can be added at once; only an explicit null
            // assignment makes it null.
            Parameters = new Dictionary<string, string>();
        }
        /// <summary>
        /// The Screen number where the button is: can range from 3 to 67 (keypads)
        /// </summary>
        public int ScreenNumber
        {
            get;
            set;
        }
        /// <summary>
        /// The ButtonScreenPanel button number: can range from 0 to 191
        /// </summary>
        public int ButtonNumber
        {
            get;
            set;
        }

        public string Action
        {
            get;
            set;
        }

        public Dictionary<string, string> Parameters
        {
            get;
            set;
        }

        /// <summary>
        /// ProductCode is an int here, while the outage messages carry product codes as strings.
        /// </summary>
        public int ProductCode
        {
            get;
            set;
        }

        public bool OutageModeButtonDisabled
        {
            get;
            set;
        }

        /// <summary>
        /// Marks presses on the floating screen, as opposed to the numbered button screens.
        /// </summary>
        public bool IsFloatScreen
        {
            get;
            set;
        }
    }
}
