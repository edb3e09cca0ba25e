/*
 * Error body pairing a category code with a readable message.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class ErrorResponse
    {
        public ErrorCode ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
