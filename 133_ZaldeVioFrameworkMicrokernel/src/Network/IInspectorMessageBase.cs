using System;
using System.Net;

namespace ZaldeVio.Framework.Microkernel.Network
{
    /// <summary>
    /// Inpector Message Base
    /// </summary>
    public interface IInspectorMessageBase
    {
        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <value>
        /// The name of the component.
        /// </value>
        string GetComponentName();

        /// <summary>
        /// Gets the destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        Uri GetDestination();

        /// <summary>
        /// Gets the HTTP method.
        /// </summary>
        /// <value>
        /// The HTTP method.
        /// </value>
        string GetHttpMethod();

        /// <summary>
        /// Gets the name of the operation.
        /// </summary>
        /// <value>
        /// The name of the operation.
        /// </value>
        string GetOperationName();

        /// <summary>
        /// Gets the request URI.
        /// </summary>
        /// <value>
        /// The request URI.
        /// </value>
        string GetQueryString();

        /// <summary>
        /// Gets the status code.
        /// </summary>
        /// <value>
        /// The status code.
        /// </value>
        HttpStatusCode GetStatusCode();
    }
}
