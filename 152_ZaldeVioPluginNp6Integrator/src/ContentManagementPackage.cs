namespace ZaldeVio.Plugin.Np6Integrator
{
    /// <summary>
    /// Persisted under the key "ContentManagementPackage"; holds the last applied store database
    /// sequence number.
    /// </summary>
    public class ContentManagementPackage
    {
        public string StoreDbSeqNumber { get; set; }
    }
}
