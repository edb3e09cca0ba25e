using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for images used on the screens
    /// </summary>
    public class ImageDataEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Image database handed to the screens.
        /// </summary>
        public IImageDb ImageData;
    }
}
