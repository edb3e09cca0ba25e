/*
 * Carries a request to show one or more kiosk screens, built from a pipe-separated list of screen
 * numbers and, in the full constructor, from an XML Event message. The full constructor runs a
 * fixed series of static gatherers over that message. Each gatherer reads either the Screen/Button
 * elements, giving a map from screen number to per-button data, or a named Parameter element,
 * giving a flag or string. Every gatherer catches its own exceptions, logs them and falls back to
 * an empty map, false or an empty string, so one malformed attribute empties only that gatherer's
 * result and construction still finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;

namespace SYROTO.NewPOS.Events {
    public class ShowScreenEventArgs : KioskEventArgs {
        #region Constructors

        /// <summary>
        /// Only ScreenNumbers is filled here; every per-button map and ButtonsDisplaySequence stay
        /// null and the flags and carousel index keep false and 0, so consumers of args built this
        /// way must cope with null maps.
        /// </summary>
        public ShowScreenEventArgs(string screenNumbers) {
            this.ScreenNumbers = ParseScreenNumbers(screenNumbers);
        }

        /// <summary>
        /// Built only for buttons whose deliOfTheDayActive attribute is exactly "true", so Active
        /// is true on every instance the gatherer creates.
        /// </summary>
        public class DeliOfTheDayInfo  {
            public Boolean Active { get; set; }
            public Int32 ButtonNumber { get; set; }
            public String ProductCode { get; set; }
            public String I18nKey { get; set; }
            public String Color { get; set; }
        }

        /// <summary>
        /// CaloriesText and EnergySuffix hold attribute text after it has passed through
        /// FormatHelper.TranslateSymbols.
        /// </summary>
        public class CaloriesInfo {
            public Int32 ButtonNumber { get; set; }
            public String CaloriesText { get; set; }
            public String EnergySuffix { get; set; }
        }

        /// <summary>
        /// Built only for buttons flagged isProductRestricted="true"; TimeRestrictionsAvailable
        /// holds the same translated label for every button, while the period text comes from the
        /// button itself.
        /// </summary>
        public class TimeRestrictionProductAvailability {
            public Int32 ButtonNumber { get; set; }
            public Int32 ProductCode { get; set; }
            public Boolean IsTimeRestricted { get; set; }
            public String TimeRestrictionsAvailable { get; set; }
            public String TimeRestrictionsPeriod { get; set; }
        }

        /// <summary>
        /// Unlike the other per-button types, one of these is made for every numbered button, with
        /// both flags false when their attributes are absent.
        /// </summary>
        public class AllergenInfo {
            public Int32 ButtonNumber { get; set; }
            public Boolean HasAllergenItems { get; set; }
            public Boolean HasSignaledAllergenItems { get; set; }
        }

        /// <summary>
        /// Any failure, including a null input, yields an empty list rather than a partial one.
        /// </summary>
        private static List<Int32> ParseScreenNumbers(string screenNumbers) {
            try {
                string[] screenNumbersStr = screenNumbers.Split(new Char[] { '|' });
                // Int32.Parse accepts surrounding spaces, so "1| 2" gives [1, 2], but an empty
                // part from "1||2" or a trailing "|" throws and discards the whole list.
                return screenNumbersStr.Select(n => Int32.Parse(n)).ToList<Int32>();
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception parsing screen numbers from string '{0}': {1}", screenNumbers, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
                return new List<int>();
            }
        }

        /// <summary>
        /// Returns screen number to the numbers of buttons whose attribute matches value
        /// case-insensitively, e.g. visible="False" matches ("visible", "false"); a screen with no
        /// matching buttons still gets an entry with an empty list.
        /// </summary>
        private static Dictionary<int, List<int>> GatherScreenButtonsWithAttribute(XDocument messageXml, string attribute, string value) {
            try {
                var screens = messageXml.Element("Event").Elements("Screen").Where(s => s.Attribute("number") != null);
                // ToDictionary throws on a repeated screen number, and Int32.Parse throws on a
                // non-numeric one; either way the catch returns an empty map for all screens.
                return screens.ToDictionary(s => Int32.Parse(s.Attribute("number").Value),
                    s => s.Elements("Button").Where(b => b.Attribute(attribute) != null
                        && b.Attribute(attribute).Value.ToLower() == value.ToLower()
                        && b.Attribute("number") != null)
                        .Select(b => Int32.Parse(b.Attribute("number").Value)).ToList<Int32>());
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering screen buttons with {0}='{1}' from message: {2}." + Environment.NewLine + "Exception: {3}", attribute, value, messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
                return new Dictionary<int, List<int>>();
            }
        }

        private static Dictionary<int, List<DeliOfTheDayInfo>> GatherScreenButtonsWithDeliOfTheDay(XDocument messageXml) {
            try {
                var screens = messageXml.Element("Event").Elements("Screen").Where(s => s.Attribute("number") != null);
                // The deliOfTheDayActive comparison is case-sensitive here, unlike
                // GatherScreenButtonsWithAttribute; a matching button lacking
                // deliOfTheDayProductCode, deliOfTheDayI18nKey or deliOfTheDayColor throws when
                // its .Value is read, emptying the whole map.
                return screens.ToDictionary(s => Int32.Parse(s.Attribute("number").Value),
                    s => s.Elements("Button").Where(b => b.Attribute("deliOfTheDayActive") != null
                        && b.Attribute("deliOfTheDayActive").Value == "true"
                        && b.Attribute("number") != null)
                        .Select(b => new DeliOfTheDayInfo() {
                            Active = Boolean.Parse(b.Attribute("deliOfTheDayActive").Value),
                            ButtonNumber = Int32.Parse(b.Attribute("number").Value),
                            ProductCode = b.Attribute("deliOfTheDayProductCode").Value,
                            I18nKey = b.Attribute("deliOfTheDayI18nKey").Value,
                            Color = b.Attribute("deliOfTheDayColor").Value
                        }).ToList<DeliOfTheDayInfo>());
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering screen buttons from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
                return new Dictionary<int, List<DeliOfTheDayInfo>>();
            }
        }

        private static Dictionary<int, List<CaloriesInfo>> GatherScreenButtonsWithCalories(XDocument messageXml) {
            try {
                XElement messageXmlElement = messageXml.Element("Event");
                // A message without an Event root returns an empty map without logging, whereas
                // the other Screen gatherers reach their catch in that case.
                if (messageXmlElement != null) {
                    // Any button with both totalCalories and number is included; a present
                    // energySuffix is passed through TranslateSymbols inside the conditional and
                    // its result through it again, while an absent one sends an empty string.
                    Dictionary<int, List<CaloriesInfo>> dictionary = messageXmlElement.Elements("Screen").Where(s => s.Attribute("number") != null)
                                                                                        .ToDictionary(s => Int32.Parse(s.Attribute("number").Value),
                                                                                                        s =>
                                                                                                         s.Elements("Button").Where(
                                                                                                             b => b.Attribute("totalCalories") != null
                                                                                                                  && b.Attribute("number") != null)
                                                                                                          .Select(b => new CaloriesInfo {
                                                                                                              ButtonNumber = Int32.Parse(b.Attribute("number").Value),
                                                                                                              CaloriesText = FormatHelper.TranslateSymbols(b.Attribute("totalCalories").Value),
                                                                                                              EnergySuffix = FormatHelper.TranslateSymbols(b.Attribute("energySuffix") != null ? FormatHelper.TranslateSymbols(b.Attribute("energySuffix").Value) : "")
                                                                                                          }).ToList<CaloriesInfo>());
                    return dictionary;
                }
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering screen buttons from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
            }
            return new Dictionary<int, List<CaloriesInfo>>();
        }

        private static Boolean GatherScreenOffersButton(XDocument messageXml) {
            try {
                // A Parameter element without a name attribute throws here and makes the method
                // return false; otherwise the first ShowOffersButton parameter decides, and only
                // the exact text "true" yields true.
                var elements = messageXml.Element("Event").Elements("Parameter").Where(s => (s.Attribute("name").Value == "ShowOffersButton")).ToList<XElement>();
                if (elements != null && elements.Count > 0) {
                    XElement element = elements.First();
                    return element.Attribute("value").Value == "true";
                }
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering offers button from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
            }
            return false;
        }

        private static Boolean GatherScreenGlobalPromotionButton(XDocument messageXml) {
            try {
                // Same lookup as the offers flag but for the ShowGlobalPromotionsButton parameter;
                // a missing parameter or any value other than exactly "true" gives false.
                var elements = messageXml.Element("Event").Elements("Parameter").Where(s => (s.Attribute("name").Value == "ShowGlobalPromotionsButton")).ToList<XElement>();
                if (elements != null && elements.Count > 0) {
                    XElement element = elements.First();
                    return element.Attribute("value").Value == "true";
                }
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering offers button from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
            }
            return false;
        }

        private static Dictionary<int, List<TimeRestrictionProductAvailability>> GatherScreenButtonsWithTimeRestrictionAvailability(XDocument messageXml) {
            try {
                var screens = messageXml.Element("Event").Elements("Screen").Where(s => s.Attribute("number") != null);
                // Only buttons with isProductRestricted exactly "true" are kept, so
                // IsTimeRestricted is true on each; timeRestrictionsProductCode must parse as an
                // integer and timeRestrictionsPeriod must exist, or the catch discards the whole
                // map.
                return screens.ToDictionary(s => Int32.Parse(s.Attribute("number").Value),
                    s => s.Elements("Button").Where(b => b.Attribute("isProductRestricted") != null
                        && b.Attribute("isProductRestricted").Value == "true"
                        && b.Attribute("number") != null)
                        .Select(b => new TimeRestrictionProductAvailability() {
                            IsTimeRestricted = Boolean.Parse(b.Attribute("isProductRestricted").Value),
                            ButtonNumber = Int32.Parse(b.Attribute("number").Value),
                            ProductCode = Int32.Parse(b.Attribute("timeRestrictionsProductCode").Value),
                            TimeRestrictionsAvailable = FormatHelper.Translate_I18N("SYROTO_TIME_RESTRICTIONS_AVAILABLE"),
                            TimeRestrictionsPeriod = b.Attribute("timeRestrictionsPeriod").Value
                        }).ToList<TimeRestrictionProductAvailability>());
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering screen buttons from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
                return new Dictionary<int, List<TimeRestrictionProductAvailability>>();
            }
        }

        private static Dictionary<int, List<AllergenInfo>> GatherScreenButtonsWithAllergenInfo(XDocument messageXml) {
            try {
                XElement messageXmlElement = messageXml.Element("Event");
                if (messageXmlElement != null) {
                    // Every numbered button is included; Boolean.Parse ignores case, so "True"
                    // works, but a value such as "yes" throws and the whole map comes back empty.
                    Dictionary<int, List<AllergenInfo>> dictionary = messageXmlElement.Elements("Screen").Where(s => s.Attribute("number") != null)
                                                                                        .ToDictionary(s => Int32.Parse(s.Attribute("number").Value),
                                                                                                        s => s.Elements("Button").Where(b => b.Attribute("number") != null)
                                                                                                          .Select(b => new AllergenInfo() {
                                                                                                              ButtonNumber = Int32.Parse(b.Attribute("number").Value),
                                                                                                              HasAllergenItems = b.Attribute("hasAllergens") != null ? Boolean.Parse(b.Attribute("hasAllergens").Value) : false,
                                                                                                              HasSignaledAllergenItems = b.Attribute("hasSignaledAllergens") != null ? Boolean.Parse(b.Attribute("hasSignaledAllergens").Value) : false
                                                                                                        }).ToList<AllergenInfo>());
                    return dictionary;
                }
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering screen buttons from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
            }
            return new Dictionary<int, List<AllergenInfo>>();
        }

        private static String GatherButtonsDisplaySequence(XDocument messageXml) {
            try {
                List<XElement> elements = messageXml.Element("Event").Elements("Parameter").Where(s => (s.Attribute("name").Value == "ButtonsDisplaySequence")).ToList<XElement>();
                if (elements != null && elements.Count > 0) {
                    XElement element = elements.First();
                    // The literal text "null" is treated like an absent parameter, so callers
                    // receive an empty string in both cases.
                    if (element != null && element.Attribute("value").Value != "null")
                        return element.Attribute("value").Value;
                }
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Exception gathering ButtonsDisplaySequence from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
            }
            return "";
        }

        /// <summary>
        /// The gatherers all read the same messageXml independently, and their order in the first
        /// block does not affect their results.
        /// </summary>
        public ShowScreenEventArgs(string screenNumbers, string increaseImages, XDocument messageXml, object[] arrayParameters = null) {

            try {
                this.ButtonsToHideByScreen = GatherScreenButtonsWithAttribute(messageXml, "visible", "false");
                this.ButtonsToDisableByScreen = GatherScreenButtonsWithAttribute(messageXml, "enabled", "false");
                this.ButtonsWithDeliInfo = GatherScreenButtonsWithDeliOfTheDay(messageXml);
                this.ButtonsWithNutritionInfo = GatherScreenButtonsWithAttribute(messageXml, "showNutrition", "true");
                this.ButtonsWithCaloriesInfo = GatherScreenButtonsWithCalories(messageXml);
                this.ShowOffersButton = GatherScreenOffersButton(messageXml);
                this.ShowGlobalPromotionsButton = GatherScreenGlobalPromotionButton(messageXml);
                this.ButtonsWithTimeRestrictionAvailability = GatherScreenButtonsWithTimeRestrictionAvailability(messageXml);
                this.ButtonsWithAllergenInfo = GatherScreenButtonsWithAllergenInfo(messageXml);
                this.ButtonsDisplaySequence = GatherButtonsDisplaySequence(messageXml);
                // arrayParameters is positional: index 0 a bool, 1 a List<int>, 2 a boxed int; a
                // shorter array or other types throw, leaving these carousel properties at their
                // defaults while the gatherer results already assigned stay set.
                if (arrayParameters != null) {
                    this.RefreshCarousel = (bool)arrayParameters[0];
                    this.ScreenCodeToDisableCarousel = (List<int>)arrayParameters[1];
                    this.MainCarouselIndex = (int)arrayParameters[2];
                }
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Error parsing ShowScreenEventArgs.ButtonsToHideByScreen from the message: {0}\n\nError: {1}", messageXml.ToString(), ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
            }

            // Kept in a separate try so that the screen numbers are still parsed when the first
            // block fails.
            try {
                this.ScreenNumbers = ParseScreenNumbers(screenNumbers);
                // Comparison ignores case, so "TRUE" sets the flag; a null increaseImages throws
                // after ScreenNumbers has been assigned, leaving IncreaseImages false.
                this.IncreaseImages = increaseImages.ToLower().Equals("true");
            } catch (Exception ex) {
                LogHelper.Log.ErrorFormat("Error parsing ShowScreenEventArgs.ScreenNumbers from the message: {0}\n\nError: {1}", messageXml.ToString(), ex.ToString(), LogEventID.EventID.KIOSK_MISC_ERROR);
            }
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Empty, never null, when parsing fails, because ParseScreenNumbers returns a new list
        /// from its catch.
        /// </summary>
        public List<Int32> ScreenNumbers { get; set; }

        /// <summary>
        /// Keyed by the Screen element's number attribute; each value lists button numbers within
        /// that screen.
        /// </summary>
        public Dictionary<Int32, List<Int32>> ButtonsToHideByScreen { get; set; }
        public Dictionary<Int32, List<Int32>> ButtonsToDisableByScreen { get; set; }
        public Dictionary<Int32, List<DeliOfTheDayInfo>> ButtonsWithDeliInfo { get; set; }
        public Dictionary<Int32, List<Int32>> ButtonsWithNutritionInfo { get; set; }
        public Dictionary<Int32, List<CaloriesInfo>> ButtonsWithCaloriesInfo { get; set; }
        public Dictionary<Int32, List<AllergenInfo>> ButtonsWithAllergenInfo { get; set; }
        public Boolean IncreaseImages { get; set; }
        /// <summary>
        /// These three carousel values are only assigned when arrayParameters is passed; otherwise
        /// they remain false, null and 0.
        /// </summary>
        public Boolean RefreshCarousel { get; set; }
        public List<Int32> ScreenCodeToDisableCarousel { get; set; }
        public Int32 MainCarouselIndex { get; set; }

        public Boolean ShowOffersButton { get; set; }
        public Boolean ShowGlobalPromotionsButton { get; set; }
        /// <summary>
        /// An empty string from the full constructor when the parameter is absent or "null", but
        /// null when built with the screen-only constructor.
        /// </summary>
        public String ButtonsDisplaySequence { get; set; }

        public Dictionary<Int32, List<TimeRestrictionProductAvailability>> ButtonsWithTimeRestrictionAvailability { get; set; }
        #endregion Properties
    }
}
