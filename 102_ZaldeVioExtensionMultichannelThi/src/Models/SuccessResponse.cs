/*
 * Reply body holding only a success message text.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class SuccessResponse
    {
        public string SuccessMessage { get; set; }
    }
}
