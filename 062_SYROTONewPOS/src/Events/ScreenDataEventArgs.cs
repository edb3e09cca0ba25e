using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for screen data
    /// </summary>
    public class ScreenDataEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Screen database handed to the screens.
        /// </summary>
        public IScreenDb ScreenData;
    }
}
