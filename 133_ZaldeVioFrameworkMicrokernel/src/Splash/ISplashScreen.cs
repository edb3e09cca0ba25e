/*
 * Shows and closes a splash screen and sets or appends status text, optionally tagged with a
 * TypeOfMessage status.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Splash
{
    public interface ISplashScreen
    {
        void ShowSplashScreen();
        void CloseSplashScreen();
        void UpdateStatusText(String text);
        void UpdateStatusTextWithStatus(String text, TypeOfMessage tom);
        void AddStatusText(string text);
        void AddStatusTextWithStatus(string text, TypeOfMessage tom);
    }
}
