/*
 * Defines a footer button whose Clone returns a copy with its own translation dictionaries and
 * individually cloned actions. Number, titles, default image name, spans and Hide are assigned
 * directly. Any other state stays at the new instance's defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.NewPOS.Configuration.Populators;

namespace SYROTO.NewPOS.Configuration.Entities
{
    public class FooterButton : Button, ICloneable
    {
        public FooterButton() { }

        public FooterButton(XElement button, Screen parent, XDocument originalXDoc)
            : base(button, parent, originalXDoc)
        {
        }

        public override object Clone()
        {
            // Entries are copied into a new dictionary so that edits to the clone's titles do not
            // reach the original.
            Dictionary<string, string> titleTranslations = new Dictionary<string, string>();

            foreach (var item in this.TitleTranslationsByLanguage)
            {
                titleTranslations.Add(item.Key, item.Value);
            }

            Dictionary<string, string> imageNameTranslated = new Dictionary<string, string>();

            foreach (var item in this.ImageNameTranslated)
            {
                imageNameTranslated.Add(item.Key, item.Value);
            }

            FooterButton newFooterButton = new FooterButton()
            {
                Number = this.Number,
                UntranslatedTitle = this.UntranslatedTitle,
                _defaultImageName = this._defaultImageName,
                ColumnSpan = this.ColumnSpan,
                RowSpan = this.RowSpan,
                Actions = this.Actions.Select(a => a.Clone() as ButtonAction).ToList(),
                TitleTranslationsByLanguage = titleTranslations,
                ImageNameTranslated = imageNameTranslated,
                Hide = this.Hide
            };

            return newFooterButton;
        }
    }
}
