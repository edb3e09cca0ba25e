namespace ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ProductMix
{
    /// <summary>
    /// The application version the UPT store-wide reports hold; the tree has no such type and no report sets it.
    /// </summary>
    public class ApplicationVersion
    {
    }
}
