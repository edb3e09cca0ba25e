/*
 * Builds the event data for showing the coupon landing screen from an XML message, reading each
 * setting from attributes of the message's Parameters elements through the inherited GetAttribute
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.NewPOS;

namespace SYROTO.NewPOS.Events
{
    public class ShowCouponLandingScreenEventArgs : KioskEventArgs
    {
        public int LandingScreenNumber { get; set; }
        public bool MaxGlobalCouponsQtyReached { get; set; }
        public string OfferButtonNumber { get; set; }
        public bool ShowOffersButton { get; set; }
        /// <summary>
        /// Stays null unless the ScreenCodeToDisable value is non-empty, so callers must check for
        /// null before enumerating.
        /// </summary>
        public IEnumerable<int> ScreensToDisable { get; set; }
        public string PromotionButtonNumber { get; set; }

        public ShowCouponLandingScreenEventArgs(XDocument document)
        {
            LandingScreenNumber = GetAttribute<int>(document.Descendants("Parameters"), "landingScreenNumber");
            MaxGlobalCouponsQtyReached = GetAttribute<bool>(document.Descendants("Parameters"), "maxGlobalCouponsQtyReached");
            OfferButtonNumber = GetAttribute<string>(document.Descendants("Parameters"), "offerButtonNumber");
            ShowOffersButton = GetAttribute<bool>(document.Descendants("Parameters"), "ShowOffersButton");
            string affectedButtons = GetAttribute<string>(document.Descendants("Parameters"), "ScreenCodeToDisable");
            if (!string.IsNullOrEmpty(affectedButtons))
            {
                // The query is lazy, so int.Parse runs each time the sequence is enumerated: a
                // non-numeric entry such as "3,x" throws then, not here, while "3,7" yields 3 and
                // 7.
                ScreensToDisable = affectedButtons.Split(',').Select(int.Parse);
            }

            PromotionButtonNumber = GetAttribute<string>(document.Descendants("Parameters"), "promotionButtonNumber");
        }
    }
}
