using System.Threading.Tasks;

namespace ZaldeVio.Drivers.Pos.Ui.Communicator
{
    /// <summary>
    /// Provides an interface to send commands to the POS Service.
    /// </summary>
    public interface IPosServiceCommunicator
    {
        /// <summary>
        /// Initializes the communication with the POS Service.
        /// </summary>
        void Initialize(string nodeName, string logicalName, string hostAddress, int portNumber, string httpPrefix);

        /// <summary>
        /// Sends a command to POS Service using the Enqueue channel.
        /// </summary>
        /// <typeparam name="T">The return data format.</typeparam>
        /// <param name="commandName">The command to be executed.</param>
        /// <param name="parameters">The parameters of the command.</param>
        /// <returns>The result of the command with the format provided.</returns>
        Task<T> EnqueueCommand<T>(string commandName, object parameters = null);

        /// <summary>
        /// Sends a command to POS Service using the Express channel.
        /// </summary>
        /// <typeparam name="T">The return data format</typeparam>
        /// <param name="commandName">The command to be executed.</param>
        /// <param name="parameters">The parameters of the command.</param>
        /// <returns>The result of the command with the format provided.</returns>
        Task<T> SendExpressCommand<T>(string commandName, object parameters = null);
    }
}
