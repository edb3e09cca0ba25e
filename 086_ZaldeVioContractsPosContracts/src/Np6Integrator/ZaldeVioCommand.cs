namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    using System.Xml.Linq;

    /// <summary>
    /// The n p sharp command.
    /// </summary>
    /// <param name="zaldeVioMessage">
    /// The item sold message.
    /// </param>
    /// <param name="response">
    /// The response.
    /// </param>
    /// <returns>
    /// The System.Int32.
    /// </returns>
    public delegate int ZaldeVioCommand(XElement zaldeVioMessage, out string response);
}
