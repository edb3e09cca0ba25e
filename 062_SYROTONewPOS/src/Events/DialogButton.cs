using System.Linq;
using SYROTO.NewPOS.Common;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// Button shown in a dialog or popup, built from an '@'-separated definition or set up directly
    /// in code.
    /// </summary>
    public class DialogButton
    {
        // Position of every field within the button's '@'-separated definition.
        private const int BUTTON_FIELD_LBL = 0;
        private const int BUTTON_FIELD_LBL_COLOR = 1;
        private const int BUTTON_FIELD_SCR_BG_COLOR = 2;
        private const int BUTTON_FIELD_SCR_BORDER_COLOR = 3;
        private const int BUTTON_FIELD_IMAGE_PNG = 4;
        /// <summary>
        /// Table-service definitions reuse position 4 for the enabled flag, where other definitions
        /// hold the image file.
        /// </summary>
        private const int BUTTON_FIELD_TABLE_SERVICE_ZONE_ENABLED = 4;
        private const int BUTTON_FIELD_NO_TRANSITION = 5;
        private const int BUTTON_FIELD_ANALYTICS_INFO = 6;

        public string Label { get; set; }
        public string BackgroundColor { get; set; }
        public string ForegroundColor { get; set; }
        private bool _causesTransition = true;
        public bool CausesTransition
        {
            get { return _causesTransition; }
            set { _causesTransition = value; }
        }

        private bool _enabled = true;
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
        /// <summary>
        /// The value returned as the response when this button is clicked.
        /// </summary>
        
        public string ResponseValue { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// A value indicating whether this button was configured by Application Editor (true), 
        /// or if it was added by code within the POS (false).
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Stores whether this is for the back button 
        /// </summary>
        public bool IsBackButton { get; set; }

        /// <summary>
        /// Stores analytics info for the button. 
        /// </summary>
        public AnalyticsEventArgs AnalyticsInfo { get; set; }

        /// <summary>
        /// Buttons start out as configured ones; code that adds its own buttons has to set
        /// IsDefault to false itself.
        /// </summary>
        public DialogButton()
        {
            this.IsDefault = true;
        }

        /// <summary>
        /// Creates a new DialogButton from the format used for button lists and popups. 
        /// </summary>
        /// <param name="button">Button definition.</param>
        /// <param name="id">ID of the button.</param>
        public DialogButton(string button, int id, string analyticsEventCategory = null)
            : this()
        {
            // Structure is Label@FontColor@BackgroundColor@BorderColor@ImageFilePath
            string[] buttonInfo = button.Split(new char[] { '@' });

            // The text shown on the button. 
            this.Label = buttonInfo[BUTTON_FIELD_LBL];

            // Colours are read only as a pair, so "OK@Red" with two fields leaves both colours
            // null.
            if (buttonInfo.Count() > BUTTON_FIELD_SCR_BG_COLOR)
            {
                this.ForegroundColor = buttonInfo[BUTTON_FIELD_LBL_COLOR];
                this.BackgroundColor = buttonInfo[BUTTON_FIELD_SCR_BG_COLOR];
            }

            // The response is the button's id as text, so id 3 answers "3" when clicked.
            this.ResponseValue = id.ToString();
            if (buttonInfo.Count() > BUTTON_FIELD_IMAGE_PNG)
            {
                this.Image = buttonInfo[BUTTON_FIELD_IMAGE_PNG];
            }

            // The match ignores case, so "no_transition" also stops the screen transition.
            if (buttonInfo.Count() > BUTTON_FIELD_NO_TRANSITION && 
                buttonInfo[BUTTON_FIELD_NO_TRANSITION].ToUpper() == "NO_TRANSITION")
            {
                this.CausesTransition = false;
            }

            if (buttonInfo.Count() > BUTTON_FIELD_ANALYTICS_INFO)
            {
                // The category applies to the analytics event, and no label is passed in.
                var eventInfo = Events.AnalyticsEventArgs.FromJson(buttonInfo[BUTTON_FIELD_ANALYTICS_INFO],
                            analyticsEventCategory, null);
                this.AnalyticsInfo = eventInfo;
            }
            this.IsBackButton = false;
        }

        /// <summary>
        /// Builds a table-service zone button, which may come disabled and always gets analytics
        /// info.
        /// </summary>
        public static DialogButton ForTableService(string button, int id, string analyticsEventCategory)
        {
            DialogButton retVal = new DialogButton();

            // Structure starts with Label@FontColor@BackgroundColor
            string[] buttonInfo = button.Split(new char[] { '@' });

            // The text shown on the button. 
            retVal.Label = buttonInfo[BUTTON_FIELD_LBL];

            if (buttonInfo.Count() > BUTTON_FIELD_SCR_BG_COLOR)
            {
                retVal.ForegroundColor = buttonInfo[BUTTON_FIELD_LBL_COLOR];
                retVal.BackgroundColor = buttonInfo[BUTTON_FIELD_SCR_BG_COLOR];
            }

            retVal.ResponseValue = id.ToString();

            if (buttonInfo.Count() > BUTTON_FIELD_TABLE_SERVICE_ZONE_ENABLED)
            {
                bool result;
                bool success = bool.TryParse(buttonInfo[BUTTON_FIELD_TABLE_SERVICE_ZONE_ENABLED], out result);
                // A value that is not "true" or "false" leaves the button enabled.
                if (success)
                {
                    retVal.Enabled = result;
                }
            }

            // With no analytics field, an empty string is passed and the event relies on the
            // category and the button label.
            string eventJson = buttonInfo.Count() > BUTTON_FIELD_ANALYTICS_INFO
                 ? buttonInfo[BUTTON_FIELD_ANALYTICS_INFO] : "";          

            retVal.AnalyticsInfo = Events.AnalyticsEventArgs.FromJson(eventJson, analyticsEventCategory, buttonInfo[BUTTON_FIELD_LBL]);

            return retVal;
        }

        /// <summary>
        /// Creates a DialogButton for button on the sync popup screen. 
        /// </summary>
        public static DialogButton ForSyncPopup(string button, int id)
        {
            // Sync popup buttons take the whole text as the label without splitting on '@'.
            return new DialogButton { Label = button, ResponseValue = id.ToString() };
        }
    }
}
