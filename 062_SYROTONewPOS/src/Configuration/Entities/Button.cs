/*
 * Represents one button on a point-of-sale screen, built from an XML element or from the
 * parameterless constructor. The XML constructor reads attributes and Language child elements into
 * plain properties and per-language title and image maps. The getters later resolve these against
 * the session's current language and the store database's colours. TranslatedTitle and ImageName
 * read the language from Global.Session on every access, while the three colour getters cache
 * their first non-empty result. Property-change events let bound views refresh, and Clone builds a
 * separate copy with its own actions and dictionaries.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Configuration.Core;
using System.ComponentModel;

#endregion

namespace SYROTO.NewPOS.Configuration.Entities
{
    public class Button : ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Fallback colour returned by the colour getters when a key is empty or is not found in
        /// the store database.
        /// </summary>
        private const string TRANSPARENT_COLOR = "#00FFFFFF";
        /// <summary>
        /// XML attribute names read by the constructor; Title and Bitmap are also used as child
        /// element names inside each Language element.
        /// </summary>
        internal struct Attributes
        {
            internal const string Number = "number";
            internal const string Title = "title";
            internal const string Bitmap = "bitmap";
            internal const string BackgroundColor = "bgup";
            internal const string BackgroundGradient = "bgdn";
            internal const string ForegroundColor = "textup";
            internal const string ColumnSpan = "h";
            internal const string RowSpan = "v";
            internal const string Code = "code";
            internal const string Category = "category";
        }

        internal struct Elements
        {
            internal const string Action = "Action";
            internal const string Language = "Language";
        }
        /// <summary>
        /// Static, so one store database reference is shared by every Button; LookUpColor fills it
        /// from the session on first use.
        /// </summary>
        private static SYROTO.NewPOS.Configuration.Core.IStoreDb _storeDb;
        private string _translated;
        protected string _defaultImageName;
        private bool _isUnavailable;
        private string _background;
        private string _backgroundRGB;
        private string _backgroundPressed;
        private string _backgroundPressedRGB;
        private string _foreground;
        private string _foregroundRGB;
        public Button()
        {
            Number = 0;
            ScreenNumber = 0;
            UntranslatedTitle = string.Empty;
            TitleTranslationsByLanguage = new Dictionary<string, string>();
            _defaultImageName = string.Empty;
            ImageNameTranslated = new Dictionary<string, string>();
            ColumnSpan = 0;
            RowSpan = 0;
            _foreground = string.Empty;
            _background = string.Empty;
            _backgroundPressed = string.Empty;
            Hide = false;
            FontSize = null;
            IsUnavailable = false;
            Actions = new List<ButtonAction>();
        }

        public Button(XElement button, Screen parent, XDocument originalXDoc)
        {
            try
            {
                // A missing number attribute gives -1. A non-numeric value makes int.Parse throw,
                // which the catch below wraps, so Number is still 0 in that message.
                Number = int.Parse(SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.Number, "-1"));

                ScreenNumber = parent.Number;

                //if no image is coming in the config file, we set it at an empty space
                _defaultImageName = SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.Bitmap, string.Empty);
                ImageNameTranslated = new Dictionary<string, string>();
                _background = SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.BackgroundColor, string.Empty);
                // Unlike the other colour keys, a missing pressed-background key defaults to
                // "BLACK", which is then resolved through the store database like any other key.
                _backgroundPressed = SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.BackgroundGradient, "BLACK");
                _foreground = SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.ForegroundColor, string.Empty);
                UntranslatedTitle = SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.Title, string.Empty);
                TitleTranslationsByLanguage = new Dictionary<string, string>();

                ColumnSpan = int.Parse(SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.ColumnSpan, "1"));
                //Setting button vertical and horizontal span to 1 if the span is zero or less.
                ColumnSpan = ColumnSpan > 0 ? ColumnSpan : 1;
                RowSpan = int.Parse(SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.RowSpan, "1"));
                RowSpan = RowSpan > 0 ? RowSpan : 1;
                Category = SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(button, Attributes.Category, null);

                Hide = false;
                IsUnavailable = false;

                // Each Action child becomes a ButtonAction that receives this button before its
                // language maps are filled.
                Actions = button.Elements(Elements.Action).Select(action => new ButtonAction(action, parent, this, originalXDoc)).ToList();
                var languageElements = button.Elements(Elements.Language);
                foreach (var element in languageElements)
                {
                    if (SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveElement(element, Attributes.Title, null) != null)
                    {
                        // Dictionary.Add throws on a repeated language code, and the catch turns
                        // that into a ConfigurationException for the whole button.
                        TitleTranslationsByLanguage.Add(SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(element, Attributes.Code, string.Empty), SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveElement(element, Attributes.Title, string.Empty));
                    }

                    if (SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveElement(element, Attributes.Bitmap, null) != null)
                    {
                        ImageNameTranslated.Add(SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveAttribute(element, Attributes.Code, string.Empty), SYROTO.NewPOS.Configuration.Core.DbUtils.RetrieveElement(element, Attributes.Bitmap, string.Empty));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every parse, lookup or duplicate-key failure above is reported with the button
                // and screen numbers, keeping the original exception as the inner one.
                throw new ConfigurationException(string.Format("Error creating button {0} for screen number {1}.", Number, parent.Number), ex);
            }
        }

        public virtual void ExecuteOnClickAction()
        {
            // Only the first OnClick action runs; a button without one does nothing when clicked.
            var actionSelected = Actions.Where(a => a.Type == ActionType.OnClick).FirstOrDefault();
            if (actionSelected != null)
            {
                // The explicit cast throws InvalidCastException if WorkflowParameters holds any
                // other type than Dictionary<string, string>.
                NewPOSHelper.ExecuteWorkflowByName(actionSelected.Workflow, (Dictionary<string, string>)actionSelected.WorkflowParameters);
            }
        }

        [XmlAttribute]
        public int Number { get; set; }

        public int ScreenNumber { get; set; }

        public int Width { get; set; }

        /// <summary>
        /// The getter recomputes the title from the session language on every read, so a changed
        /// session language shows up after the next read.
        /// </summary>
        public virtual string TranslatedTitle
        {
            get
            {
                try
                {
                    var currentLanguage = Global.Session["CurrentLanguage"] as string;
                    var defaultLanguage = FormatHelper.GetDefaultLanguage(); 
                    return GetTitleByLanguage(currentLanguage,defaultLanguage);
                }
                catch (Exception)
                {
                    // Any failure while resolving the title, including ContainsKey throwing when
                    // the current language is null, makes the getter return null instead of
                    // throwing.
                    return null;
                }
            }
            set
            {
                // Stores the value and raises the change notice so bound views read the getter
                // again.
                _translated = value;
                RaisePropertyChanged("TranslatedTitle");
            }
        }

        /// <summary>
        ///     Gets the translated title.
        /// </summary>
        /// <param name="currentLanguage">The current language.</param>
        /// <param name="defaultLanguage">The default language.</param>
        public string GetTitleByLanguage(string currentLanguage, string defaultLanguage)
        {
            // try to pull the text for the current language
            if (TitleTranslationsByLanguage.ContainsKey(currentLanguage) && !string.IsNullOrWhiteSpace(TitleTranslationsByLanguage[currentLanguage]))
            {
                // A translation is used only when it exists and is not blank; otherwise the
                // untranslated title is tried next.
                _translated = TitleTranslationsByLanguage[currentLanguage];
            }
            else
            {
                _translated = UntranslatedTitle;
            }

            // if we didn't find it, go back to the default language
            if (string.IsNullOrWhiteSpace(_translated) && TitleTranslationsByLanguage.ContainsKey(defaultLanguage) && !string.IsNullOrWhiteSpace(TitleTranslationsByLanguage[defaultLanguage]))
            {
                // Only reached when both the current-language text and the untranslated title are
                // blank, so the default language is the last resort.
                _translated = TitleTranslationsByLanguage[defaultLanguage];
            }

            if (_translated != null)
            {
                // These two lines are ugly ... they should technically be one line each ... but time is limited
                // the \\ should be in the word Convert.... as formatting strings are in /^.*/ javascript style format
                // and the negative lookbehind is implicitly required for \\ so we just need to look back for one slash
                _translated = _translated.Replace("\\s+", "\\[s+]").Replace("\\s-", "\\[s-]");
                // Turns literal escape text into characters: \n becomes a newline, \r becomes ®,
                // \t becomes ™, \c becomes © and \s becomes a space. For example "Tea\sLarge\nHot"
                // becomes "Tea Large", a newline, then "Hot".
                _translated = _translated.Replace("\\n", Environment.NewLine).Replace("\\r", "®").Replace("\\t", "™").Replace("\\c", "©").Replace("\\s", " ");
                // Restores the shielded sequences, so "x\s+y\sz" ends as "x\s+y z" with only the
                // lone \s replaced.
                _translated = _translated.Replace("\\[s+]", "\\s+").Replace("\\[s-]", "\\s-");
          
                return _translated;
            }
            else
            {
                return null;
            }
        }

        [XmlAttribute]
        public string UntranslatedTitle { get; set; }

        /// <summary>
        /// Keyed by the Language element's code attribute. It holds only languages whose element
        /// carried a title child.
        /// </summary>
        protected Dictionary<string, string> TitleTranslationsByLanguage { get; set; }

        public string DefaultImageName
        {
            get { return _defaultImageName; }
            set { _defaultImageName = value; }
        }

        public string ImageName
        {
            get
            {
                // With no language in the session at all, the default image is used without
                // consulting the translations.
                if (!Global.Session.ContainsKey("CurrentLanguage"))
                    return _defaultImageName;

                var currentLanguage = Global.Session["CurrentLanguage"] as string;
                if (ImageNameTranslated.ContainsKey(currentLanguage))
                    return ImageNameTranslated[currentLanguage];

                return _defaultImageName;
            }
            // The setter writes the default image only; per-language images in ImageNameTranslated
            // are left as they are.
            set { _defaultImageName = value; }
        }

        public Dictionary<string, string> ImageNameTranslated { get; set; }

        [XmlAttribute]
        public int ColumnSpan { get; set; }

        [XmlAttribute]
        public int RowSpan { get; set; }

        [XmlAttribute]
        public string Category { get; set; }

        public double? FontSize { get; set; }

        public bool IsUnavailable
        {
            get { return _isUnavailable; }
            set
            {
                _isUnavailable = value;
                RaisePropertyChanged("IsUnavailable");
            }
        }


        /// <summary>
        /// Returns the store database's colour for the key, or defaultColor when the key is null or
        /// empty, when no store database is available, or when the store has no such key.
        /// </summary>
        protected static string LookUpColor(string key, string defaultColor)
        {
            if (String.IsNullOrEmpty(key))
            {
                return defaultColor;
            }
            if (_storeDb == null)
            {
                // If the session holds no StoreDb yet, the field stays null and the lookup is
                // retried on the next call.
                _storeDb = Global.Session.Get("StoreDb") as SYROTO.NewPOS.Configuration.Core.StoreDb;                
            }
            if (_storeDb != null && _storeDb.ContainsColor(key))
            {
                return _storeDb.GetColor(key);
            }
            return defaultColor;
        }

        public string Background
        {
            get
            {
                // The resolved colour is cached once it is non-empty, so a later change in the
                // store database is not seen by this button.
                if (string.IsNullOrEmpty(_backgroundRGB))
                {
                    _backgroundRGB = LookUpColor(_background, TRANSPARENT_COLOR);
                }
                return _backgroundRGB;
            }
        }


        public string BackgroundPressed
        {
            get
            {
                if (string.IsNullOrEmpty(_backgroundPressedRGB))
                {
                    _backgroundPressedRGB = LookUpColor(_backgroundPressed, TRANSPARENT_COLOR);
                }
                return _backgroundPressedRGB;
            }
        }

        public string Foreground
        {
            get
            {
                if (string.IsNullOrEmpty(_foregroundRGB))
                {
                    _foregroundRGB = LookUpColor(_foreground, TRANSPARENT_COLOR);
                }
                return _foregroundRGB;
            }
        }

        private bool showInvalidSaleTypeMessage;
        /// <summary>
        /// Gets or sets a value indicating whether [show invalid sale type message].
        /// </summary>
        public bool ShowInvalidSaleTypeMessage
        {
            get
            {
                return this.showInvalidSaleTypeMessage;
            }

            set
            {
                // The event is raised only when the value actually changes, unlike IsUnavailable,
                // which raises on every assignment.
                if (this.showInvalidSaleTypeMessage != value)
                {
                    this.showInvalidSaleTypeMessage = value;
                    this.RaisePropertyChanged("ShowInvalidSaleTypeMessage");
                }
            }
        }

        private bool hideInvalidSaleType;
        /// <summary>
        /// Gets or sets a value indicating whether [hide invalid sale type].
        /// </summary>
        public bool HideInvalidSaleType
        {
            get
            {
                return this.hideInvalidSaleType;
            }

            set
            {
                if (this.hideInvalidSaleType != value)
                {
                    this.hideInvalidSaleType = value;
                    this.RaisePropertyChanged("HideInvalidSaleType");
                }
            }
        }

        public bool Hide { get; set; }

        public List<ButtonAction> Actions { get; set; }

        /// <summary>
        /// Each action is cloned individually and both language dictionaries are copied into new
        /// instances, so editing the copy leaves this button's collections untouched.
        /// </summary>
        public virtual object Clone()
        {
            var actions = new List<ButtonAction>();
            foreach (var action in Actions)
            {
                actions.Add((ButtonAction)action.Clone());
            }

            var translated = new Dictionary<string, string>();
            foreach (var element in TitleTranslationsByLanguage)
            {
                translated.Add(element.Key, element.Value);
            }

            
            var translatedImages = new Dictionary<string, string>();
            foreach (var element in ImageNameTranslated)
            {
                translatedImages.Add(element.Key, element.Value);
            }

            // The resolved colour caches are not copied, so the clone looks its colours up again
            // from the stored keys on first access.
            return new Button
            {
                Number = Number,
                UntranslatedTitle = UntranslatedTitle,
                _defaultImageName = _defaultImageName,
                _background = _background,
                _backgroundPressed = _backgroundPressed,
                _foreground = _foreground,
                ColumnSpan = ColumnSpan,
                RowSpan = RowSpan,
                Actions = actions,
                TitleTranslationsByLanguage = translated,
                ImageNameTranslated = translatedImages,
                Hide = Hide,
                IsUnavailable = IsUnavailable
            };
        }

        /// <summary>
        /// The new object from Clone starts with no subscribers to this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            // Checking for null skips the call when no handler is attached, which would otherwise
            // throw NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
