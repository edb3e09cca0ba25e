/*
 * Defines a carousel button whose Clone returns an independent copy. The two translation
 * dictionaries are copied entry by entry into new dictionaries, so edits to the clone's
 * translations leave the original unchanged. Each action is cloned individually. Number, titles,
 * image name, spans and the Hide and IsUnavailable flags are assigned directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.NewPOS.Configuration.Populators;

namespace SYROTO.NewPOS.Configuration.Entities
{
    public class CarouselButton : Button, ICloneable
    {
        public CarouselButton() { }

        public CarouselButton(XElement button, Screen parent, XDocument originalXDoc) : base(button, parent, originalXDoc)
        {}


        public override object Clone()
        {
            // Copied into a new dictionary so the clone and the original never share one instance.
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

            CarouselButton newCarouselButton = new CarouselButton()
            {
                Number = this.Number,
                UntranslatedTitle = this.UntranslatedTitle,
                _defaultImageName = this._defaultImageName,
                ColumnSpan = this.ColumnSpan,
                RowSpan= this.RowSpan,
                Actions = this.Actions.Select(a => a.Clone() as ButtonAction).ToList(),
                TitleTranslationsByLanguage = titleTranslations,
                ImageNameTranslated= imageNameTranslated,
                Hide = this.Hide,
                IsUnavailable = this.IsUnavailable
            };

            return newCarouselButton;
        }
    }
}
