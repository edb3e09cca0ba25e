using System.Collections.Generic;

using ZaldeVio.Framework.Np6Messaging;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
	/// <summary>
	/// Defines the base for every communication service in REARC 2.0.
	/// All plug-ins that expose an INp6Integrator must derive from this class.
	/// </summary>
	public abstract class Np6IntegratorBase : ServiceBase, INp6Integrator
	{
		/// <summary>
		/// Executes a synchronous command through the integrator command path.
		/// </summary>
		/// <param name="commandXml">Command to be processed.</param>
		/// <returns>
		/// The command responses or an empty string if a response is not expected.
		/// </returns>
		public abstract string ExecuteZaldeVioCommand(string commandXml);

		/// <summary>
		/// Sends the message to a plug-in that acts as receiver and wait for a response from it.
		/// </summary>
		/// <param name="command">Command.</param>
		/// <param name="receiver">Name of the plug-in that will perform the command.</param>
		/// <param name="param">Parameter.</param>
		/// <param name="payload">Payload to be sent.</param>
		/// <returns>NpMessage with the response (synchronous).</returns>
		public abstract NpMessage Np6MessagingSendReceive(short command, string receiver, byte[] param, byte[] payload);

		/// <summary>
		/// Sends the message to a plug-in that acts as receiver and wait for a response from it for a timeout definite period.
		/// </summary>
		/// <param name="command">Command.</param>
		/// <param name="receiver">Name of the plug-in that will perform the command.</param>
		/// <param name="param">Parameter.</param>
		/// <param name="payload">Payload to be sent.</param>
		/// <param name="timeout">Timeout of Timespan type</param>
		/// <returns>NpMessage with the response (synchronous).</returns>
		public abstract NpMessage Np6MessagingSendReceiveWithTimeout(short command, string receiver, byte[] param, byte[] payload, System.TimeSpan timeout);

		/// <summary>
		/// Throws NotImplementedException unless a plug-in overrides it.
		/// </summary>
		public virtual IEnumerable<string> GetDataRequestTypes()
		{
			throw new System.NotImplementedException();
		}
	}
}
