/*
 * Recovery that does nothing with the given exception, shared through the static Instance.
 */
using System;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Persistence
{
	public class NullablePluginRavenRecovery : IPluginRavenRecovery
	{
		public static readonly IPluginRavenRecovery Instance = new NullablePluginRavenRecovery();

		public void UnloadAndRepairIfCorrupted(Exception exception)
		{
		}
	}
}
