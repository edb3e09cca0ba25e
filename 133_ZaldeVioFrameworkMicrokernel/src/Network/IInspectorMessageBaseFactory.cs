using System.ServiceModel.Channels;

namespace ZaldeVio.Framework.Microkernel.Network
{
    /// <summary>
    /// Inpector Message Base Factory.
    /// </summary>
    public interface IInspectorMessageBaseFactory
    {
        /// <summary>
        /// Creates the new inspector message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>The <see cref="IInspectorMessageBase"/>.</returns>
        IInspectorMessageBase CreateNew(Message message);
    }
}
