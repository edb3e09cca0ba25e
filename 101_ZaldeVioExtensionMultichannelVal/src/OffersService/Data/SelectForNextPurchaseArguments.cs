/*
 * Data contract carrying a session, the offer IDs chosen for the next purchase and a mobile device
 * ID, under camelCase serialized names.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data {
    [DataContract]
    public class SelectForNextPurchaseArguments {

        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "offerIds")]
        public long[] OfferIds { get; set; }

        [DataMember(Name = "mobileDeviceId")]
        public string MobileDeviceId { get; set; }
    }
}
