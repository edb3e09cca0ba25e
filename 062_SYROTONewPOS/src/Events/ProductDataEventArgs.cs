using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for product data
    /// </summary>
    public class ProductDataEventArgs : KioskEventArgs
    {
        public IProductDb ProductData;
    }
}
