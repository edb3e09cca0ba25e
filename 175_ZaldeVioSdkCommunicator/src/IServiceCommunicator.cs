using System.Collections.Generic;

namespace ZaldeVio.Sdk.Communicator
{
    /**
     *  IServiceCommunicator interface serves as communication layer between relay layer and other part.
     */

    public interface IServiceCommunicator
    {
        /// <summary>
        /// Returns the raw reply body for an operation described by its metadata.
        /// </summary>
        byte[] CallServiceOperation(ZaldeVioOperationMetadata operationMetadata, object parameters = null);

        IDictionary<string, ZaldeVioOperationMetadata> GetServiceOperations();

        /// <summary>
        /// Looks up an operation by name and returns its decoded result.
        /// </summary>
        object Call(string operationName, object parameters = null);
    }
}
