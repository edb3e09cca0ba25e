/*
 * Describes the order review screen in two states, built only through the two static factories
 * because the constructor is private. InProgressOrder reads donation buttons from the attributes
 * of child elements, a flag for changing the eating location, and an optional greeting.
 * FinishedOrder sets only whether the review is shown with savings. Properties that a factory does
 * not set keep their defaults.
 */
#region



#endregion

using System.Collections.Generic;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Events
{
    public class OrderReviewLayoutEventArgs
    {
        #region properties

        public List<DonationButton> ListButtons { get; set; }
        #endregion

        #region constructor

        /// <summary>
        /// One instance per child of the donation element; every value is the raw attribute string,
        /// unparsed.
        /// </summary>
        public class DonationButton
        {
            public string Type { get; set; }
            public string Operation { get; set; }
            public string Value { get; set; }
            public string Label { get; set; }
            public string FixedAmount01 { get; set; }
            public string FixedAmount02 { get; set; }
            public string FixedAmount03 { get; set; }
        }

        public bool DisplayChangeEatingLocation { get; set; }
        public string CustomGreeting { get; set; }
        /// <summary>
        /// Private so that callers must pick InProgressOrder or FinishedOrder.
        /// </summary>
        private OrderReviewLayoutEventArgs()
        { 
            
        }

        public bool IsOrderInProgress { get; set; }

        public bool ShowOrderReviewWithSavings { get; set; }

        public string AreDealsInsideLimits { get; set; }

        public static OrderReviewLayoutEventArgs InProgressOrder(
            XElement donationElement, XElement changeEatingLocationElement, XElement customGreeting)
        {
            var ret=new OrderReviewLayoutEventArgs();
            ret.IsOrderInProgress = true;
            // A null donation element leaves ListButtons null rather than an empty list.
            if (donationElement != null)
            {
                ret.ListButtons = new List<DonationButton>();
                foreach (var appearanceElement in donationElement.Elements())
                {
                    var buttonInformation = new DonationButton();
                    // Each child must carry all seven attributes; Attribute returns null for a
                    // missing one, so reading Value then throws.
                    buttonInformation.Type = appearanceElement.Attribute("type").Value;
                    buttonInformation.Operation = appearanceElement.Attribute("operation").Value;
                    buttonInformation.Value = appearanceElement.Attribute("value").Value;
                    buttonInformation.Label = appearanceElement.Attribute("label").Value;
                    buttonInformation.FixedAmount01 = appearanceElement.Attribute("fixedAmount01").Value;
                    buttonInformation.FixedAmount02 = appearanceElement.Attribute("fixedAmount02").Value;
                    buttonInformation.FixedAmount03 = appearanceElement.Attribute("fixedAmount03").Value;
                    ret.ListButtons.Add(buttonInformation);
                }
            }
            if (changeEatingLocationElement != null)
            {
                bool displayChangeEatingLocation;
                // bool.TryParse accepts "true" or "false" in any case; any other text leaves the
                // flag false.
                bool.TryParse(changeEatingLocationElement.Value.ToString(), out displayChangeEatingLocation);
                ret.DisplayChangeEatingLocation = displayChangeEatingLocation;
            }

            // CustomGreeting is never null: it is an empty string when the element is missing or
            // empty.
            ret.CustomGreeting = string.Empty;

            if (customGreeting != null && !string.IsNullOrEmpty(customGreeting.Value))
            {
                ret.CustomGreeting = customGreeting.Value;
            }

            return ret;
        }

        /// <summary>
        /// Savings show only when the element text is exactly lowercase "true". "True" or a null
        /// element gives false, unlike the case-insensitive parse used for the eating-location
        /// flag.
        /// </summary>
        public static OrderReviewLayoutEventArgs FinishedOrder(XElement hasSavings)
        {
            return new OrderReviewLayoutEventArgs()
            {
                IsOrderInProgress = false,
                ShowOrderReviewWithSavings = hasSavings != null && hasSavings.Value.ToString() == "true"

            };
        }
        #endregion
    }
}
