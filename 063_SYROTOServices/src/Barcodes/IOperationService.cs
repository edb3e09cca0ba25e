/*
 * Declares the WCF contract for barcode operations, each keyed by a promotion key: query status,
 * store content, lock with a timeout, unlock, mark used, read content, release locks by folder,
 * and query client status. Every operation lists OperationServiceFault as its fault detail, so a
 * failure reaches a client as a typed fault carrying one of those enum values.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace SYROTO.Services.Barcodes
{
    [ServiceContract]
    public interface IOperationService
    {
        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        BarcodeStatus GetBarcodeCurrentStatus(string promotionKey);

        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        void StoreNewBarcode(string promotionKey, string content);

        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        void LockBarcode(string promotionKey, double timeoutSeconds);


        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        void UnlockBarcode(string promotionKey);

        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        void UseBarcode(string promotionKey);

        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        string GetBarcodeContent(string promotionKey);

        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        void ReleaseLockedBarcodes(string barcodeFolder);

        [OperationContract]
        [FaultContract(typeof(OperationServiceFault))]
        BarcodeStatus GetClientBarcodeStatus(string promotionKey); 
    }

    /// <summary>
    /// Only members marked EnumMember belong to the data contract, so a new fault value needs the
    /// attribute to cross the wire.
    /// </summary>
    [DataContract]
    public enum OperationServiceFault
    {
        [EnumMember]
        GenericError,
        [EnumMember]
        PromotionAlreadyExists,
        [EnumMember]
        UnknownClient,
        [EnumMember]
        OperationRefused,
        [EnumMember]
        MissingParameter
    }
}
