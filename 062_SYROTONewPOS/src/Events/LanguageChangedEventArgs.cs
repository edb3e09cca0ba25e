/*
 * Event data that adds one settable string, NewLanguage, to KioskEventArgs.
 */
namespace SYROTO.NewPOS.Events
{
    public class LanguageChangedEventArgs : KioskEventArgs
    {
        public string NewLanguage { get; set; }
    }
}
