namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics.Message
{
    /// <summary>
    /// A shopper's last known screen fields.
    /// </summary>
    public class PersistedMessageData
    {
        public PersistedMessageData(string clientId)
        {
            ClientId = clientId;
        }

        public string ClientId { get; set; }
        public string ScreenName { get; set; }
        public string ScreenCategory { get; set; }
        public string ScreenSubcategory { get; set; }
        public string ScreenType { get; set; }
    }
}
