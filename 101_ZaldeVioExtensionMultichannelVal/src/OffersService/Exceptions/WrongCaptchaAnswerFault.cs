namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Exceptions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a service fault that indicates that a wrong CAPTCHA answer has been given.
    /// </summary>
    [DataContract]
    public class WrongCaptchaAnswerFault : OffersServiceFault
    {
    }
}
