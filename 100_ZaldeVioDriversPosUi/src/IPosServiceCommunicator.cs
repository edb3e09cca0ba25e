/*
 * Contract for sending named commands with optional parameters, with either a typed reply or none.
 */
namespace ZaldeVio.Drivers.Pos.Ui
{
    public interface IPosServiceCommunicator
    {
        T SendCommand<T>(string commandName, object parameters = null);

        /// <summary>
        /// Returns void, so callers get no result back from this call.
        /// </summary>
        void SendCommandAsync(string commandName, object parameters = null);

        void Initialize(string nodeName, string logicalName, string hostAddress, int portNumber, string httpPrefix);
    }
}
