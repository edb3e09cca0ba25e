/*
 * Declares two WCF contracts for moving promotion files: IGetFileService, internal, returns each
 * file as a stream, while IReceiveFileService accepts each file pushed as a stream and reports the
 * stored files' timestamps.
 */
using System.IO;
using System.ServiceModel;

namespace SYROTO.Services.Promotions
{
    #region Service Contracts

    [ServiceContract]
    internal interface IGetFileService
    {
        [OperationContract]
        Stream GetLocalPromotions();

        [OperationContract]
        Stream GetLocalPromotionsImages();
    }

    [ServiceContract]
    public interface IReceiveFileService
    {
        [OperationContract]
        void ReceiveLocalPromotions(Stream stream);

        [OperationContract]
        string GetCurrentLocalPromotionsTimestamp();

        [OperationContract]
        void ReceiveLocalPromotionsImages(Stream stream);

        [OperationContract]
        string GetCurrentLocalPromotionsImagesTimestamp();
    }

    #endregion
}
