using SYROTO.NewPOS.Entities.Products;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for PromoSelectScreen interaction
    /// </summary>
    public class PromotionSelectionEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Promotion picked or shown on the promotion select screen.
        /// </summary>
        public PromoSelection Promotion { get; set; }
    }
}
