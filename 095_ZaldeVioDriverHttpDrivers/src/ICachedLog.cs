/*
 * Contract for logging a message with node, logical name and current status.
 */
namespace ZaldeVio.Driver.HttpDrivers
{
	public interface ICachedLog<in T>
	{
		void TryLog(string nodeName, string logicalName, T currentStatus, string message);
	}
}
