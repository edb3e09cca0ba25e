/*
 * Supplies one shared IMessagingInitializer that does no setup and whose InitializeIfNeeded always
 * reports false, for callers that need no messaging.
 */
namespace ZaldeVio.Plugin.Np6Integrator.Messaging
{
	internal class EmptyMessagingInitializer : IMessagingInitializer
	{
		private static EmptyMessagingInitializer _emptyMessagingInitializer;

		private EmptyMessagingInitializer()
		{
		}

		public static EmptyMessagingInitializer Instance
		{
			get { return _emptyMessagingInitializer ?? (_emptyMessagingInitializer = new EmptyMessagingInitializer()); }
		}

		public bool InitializeIfNeeded()
		{
			return false;
		}
	}
}
