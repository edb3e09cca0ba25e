/*
 * Turns a Screens XML element, given either as an XElement or as raw XML text, into a list of
 * button image replacements, one for each Screen child. Each replacement holds the screen number,
 * the button number, the default bitmap name, and a map from language code to replacement bitmap
 * taken from the Button's Language children. Parse errors in the numbers or attributes throw from
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using SYROTO.Common.Logging;

namespace SYROTO.Services.Promotions.Events
{
    /// <summary>
    /// Event that alerts listeners that an image in a button on the UI needs to be replaced.
    /// </summary>
    public class ReplaceImagesEventArgs
    {
        #region Public properties

        public List<ImageReplacement> ImageReplacements { get; set; }

        #endregion Public properties

        #region Constructors

        public ReplaceImagesEventArgs(XElement screensElement)
        {
            // ToList runs the lazy query here, so every Screen is parsed and any parse exception
            // is raised while the object is being built.
            ImageReplacements = ParseImageReplacements(screensElement).ToList();
        }

        /// <summary>
        /// Loads the text as a whole document and treats its root element as the Screens element.
        /// </summary>
        public ReplaceImagesEventArgs(string screensElementXml)
        {
            using (StringReader stringReader = new StringReader(screensElementXml))
            using (XmlReader xmlReader = XmlReader.Create(stringReader))
            {
                XDocument document = XDocument.Load(xmlReader);
                ImageReplacements = ParseImageReplacements(document.Root).ToList();
            }
        }

        #endregion Constructors

        #region Internal static methods

        private static IEnumerable<ImageReplacement> ParseImageReplacements(XElement screensElement)
        {
            // Only direct children named "Screen" are read, so a root without any gives an empty
            // list.
            return from s in screensElement.Elements("Screen") select new ImageReplacement(s);
        }

        #endregion Internal static methods

        #region Event argument classes

        public class ImageReplacement
        {
            #region Public properties

            public int ScreenNumber;
            public int ButtonNumber;
            public string DefaultImageName;
            public Dictionary<string, string> ReplacementImageByLanguage;

            #endregion Public properties

            #region Constructors

            public ImageReplacement(int screenNumber, int buttonNumber, string defaultImageName,
                                    Dictionary<string, string> replacements)
            {
                ScreenNumber = screenNumber;
                ButtonNumber = buttonNumber;
                ReplacementImageByLanguage = replacements;
                DefaultImageName = defaultImageName;
            }

            public ImageReplacement(XElement screenElement)
            {
                if (screenElement == null)
                    throw new ArgumentException("Null screen element was passed to ImageToReplace constructor.");

                // A missing "number" attribute makes .Value throw, and non-numeric text makes
                // int.Parse throw, which aborts the whole list.
                ScreenNumber = int.Parse(screenElement.Attribute("number").Value);
                var button = screenElement.Element("Button");

                // Without a Button child, the entry keeps ButtonNumber 0 and a null default name
                // and map, but it is still added to the list.
                if (button == null)
                {
                    LogHelper.Log.Error("Cannot parse local promotions image; no Button element was found.",
                                        LogEventID.LOCALPROMOTION_PARSE_IMAGES_ERROR);
                    return;
                }

                ButtonNumber = int.Parse(button.Attribute("number").Value);
                DefaultImageName = button.Attribute("bitmap").Value;
                // The key is the language code attribute, and the value prefers a bitmap
                // attribute, falling back to a bitmap child element's text; <Language code="fr"
                // bitmap="b.png"/> gives "fr" → "b.png". A repeated code makes ToDictionary throw.
                ReplacementImageByLanguage = button.Elements("Language").ToDictionary(k => k.Attribute("code").Value,
                                                                                      v =>
                                                                                      (string)v.Attribute("bitmap") ?? v.Element("bitmap").Value);
            }

            #endregion Constructors
        }
        #endregion Event argument classes
    }
}
