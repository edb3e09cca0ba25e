namespace ZaldeVio.Contracts.Printer
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using Models;

    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// Service interface definition of the printer.
    /// </summary>
    [ServiceContract]
    public interface IPrinter : IService
    {
        /// <summary>
        /// Prints the text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Status of the operation.</returns>
        [OperationContract]
        [WebInvoke]
        PrinterStatus PrintText(string text);

        /// <summary>
        /// Prints the binary.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Status of the operation.</returns>
        [OperationContract]
        [WebInvoke]
        PrinterStatus PrintBinary(byte[] data);

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <returns>Status of the operation.</returns>
        [OperationContract]
        [WebGet]
        PrinterStatus GetStatus();
    }
}
