using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Microkernel.PubSub {
  /// <summary>
  /// An exception thrown when there is no 
  /// HttpMessageHub api compatible with given plugin request interface in the host context.
  /// </summary>
  [Serializable]
  public class MissingHttpMessageHubApiException : Exception {
    /// <summary>
    /// Creates a new <see cref="MissingHttpMessageHubApiException"/> instance.
    /// </summary>
    public MissingHttpMessageHubApiException() { }

    /// <summary>
    /// Creates a new <see cref="MissingHttpMessageHubApiException"/> instance.
    /// </summary>
    public MissingHttpMessageHubApiException(string message) : base(message) { }

    /// <summary>
    /// Creates a new <see cref="MissingHttpMessageHubApiException"/> instance.
    /// </summary>
    public MissingHttpMessageHubApiException(string message, Exception inner) : base(message, inner) { }

    /// <summary>
    /// Creates a new <see cref="MissingHttpMessageHubApiException"/> instance.
    /// </summary>
    protected MissingHttpMessageHubApiException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }
}
