using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for names
    /// </summary>
    public class NamesDataEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Names database handed to the screens.
        /// </summary>
        public INamesDb NamesData;
    }
}
