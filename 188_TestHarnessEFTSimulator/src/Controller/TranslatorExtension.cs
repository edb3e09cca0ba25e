using System;
using System.Windows;
using System.Windows.Markup;
using System.ComponentModel;

namespace TestHarness.EFTSimulator.Controller
{
    /// <summary>
    /// This extension intend to only show the message key insted of the message when in designer mode. When in run time will load the correct tranlated message.
    /// </summary>
    public class TranslatorExtension : MarkupExtension
    {
        /// <summary>
        /// This properly have the key of the translated message.
        /// </summary>
        public string Key { get; set; }

        public TranslatorExtension() : base() { }

        public TranslatorExtension(string msgKey)
        {
            this.Key = msgKey;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Reading the default value of IsInDesignModeProperty from DependencyObject metadata
            // is true only under a designer host, so the key is shown there without touching
            // I18NController.
            bool designMode = (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
            if (designMode)
            {
                return this.Key.ToString();
            }
            // Falls back to the key itself when no translation is loaded or the value is empty.
            return I18NController.GetTranslated(this.Key);
        }
    }
}
