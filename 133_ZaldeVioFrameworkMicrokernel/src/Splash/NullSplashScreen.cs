/*
 * An ISplashScreen whose members all do nothing. It is exported through MEF and also available as
 * the shared Instance, so callers can report startup status with no visible splash screen.
 */
namespace ZaldeVio.Framework.Microkernel.Splash
{
	[System.ComponentModel.Composition.Export(typeof(ISplashScreen))]
	public class NullSplashScreen : ISplashScreen
	{
		public static readonly NullSplashScreen Instance = new NullSplashScreen();

		public void ShowSplashScreen()
		{
		}

		public void CloseSplashScreen()
		{
		}

		public void UpdateStatusText(string text)
		{
		}

		public void UpdateStatusTextWithStatus(string text, TypeOfMessage tom)
		{
		}

		public void AddStatusText(string text)
		{
		}

		public void AddStatusTextWithStatus(string text, TypeOfMessage tom)
		{
		}
	}
}
