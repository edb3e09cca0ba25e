using System;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace Alridex.Utils
{
    public class UtilScreen
    {
        /// <summary>
        /// Uses the monitor at the requested index in top-then-left order, or the monitor the
        /// window is on when the index is out of range. The window is borderless only when the
        /// configured size equals the working area exactly.
        /// </summary>
        public static void SetScreenSize(Window currentWindow, int desiredScreenIndex, int configWidth, int configHeight)
        {
            // Indexing [0] here throws if there are no screens.
            Rectangle currentScreenRectangle = GetOrderedScreens()[0].WorkingArea;  // Set to Main Screen at index 0 for safety
            Screen[] orderedScreens = GetOrderedScreens();
            if (orderedScreens.Length >= (desiredScreenIndex + 1))
            {
                currentScreenRectangle = orderedScreens[desiredScreenIndex].WorkingArea;
            }
            else
            {
                // Call GetCurrentScreen, since it compares the left and top with WPF window properties
                currentScreenRectangle = orderedScreens[GetCurrentScreen(currentWindow)].WorkingArea;
            }

            // Move window to that desired screen
            currentWindow.Left = currentScreenRectangle.Left;
            currentWindow.Top = currentScreenRectangle.Top;

            // Set the size
            if ((configWidth == currentScreenRectangle.Width) && (configHeight == currentScreenRectangle.Height))
            {
                currentWindow.WindowStyle = WindowStyle.None;
            }
            else
            {
                currentWindow.WindowStyle = WindowStyle.SingleBorderWindow;
            }
            currentWindow.Width = configWidth;
            currentWindow.Height = configHeight;
        }

        public static void SetFullScreen(Window currentWindow, int desiredScreenIndex)
        {
            Rectangle currentScreenRectangle = GetOrderedScreens()[0].WorkingArea;  // Set to Main Screen at index 0 for safety
            Screen[] orderedScreens = GetOrderedScreens();
            if (orderedScreens.Length >= (desiredScreenIndex + 1))
            {
                currentScreenRectangle = orderedScreens[desiredScreenIndex].WorkingArea;
            }
            else
            {
                // Call GetCurrentScreen, since it compares the left and top with WPF window properties
                currentScreenRectangle = orderedScreens[GetCurrentScreen(currentWindow)].WorkingArea;
            }

            // Screen values are in physical pixels; WPF window properties use device-independent units
            double scaleX = SystemParameters.PrimaryScreenWidth / Screen.PrimaryScreen.Bounds.Width;
            double scaleY = SystemParameters.PrimaryScreenHeight / Screen.PrimaryScreen.Bounds.Height;
            PresentationSource source = PresentationSource.FromVisual(currentWindow);
            if (source != null && source.CompositionTarget != null)
            {
                scaleX = source.CompositionTarget.TransformFromDevice.M11;
                scaleY = source.CompositionTarget.TransformFromDevice.M22;
            }

            // Move window to that desired screen
            currentWindow.Left = currentScreenRectangle.Left * scaleX;
            currentWindow.Top = currentScreenRectangle.Top * scaleY;

            // Set the size
            currentWindow.WindowStyle = WindowStyle.None;
           
            currentWindow.Width = currentScreenRectangle.Width * scaleX;
            currentWindow.Height = currentScreenRectangle.Height * scaleY;
        }

        /// <summary>
        /// Returns a sorted copy, so the order does not depend on the order the system lists
        /// screens in.
        /// </summary>
        private static Screen[] GetOrderedScreens()
        {
            // Copyfrom WPF docs: "The .NET Framework considers the top-left corner of the primary display to be coordinates (0,0)"
            //   so screen that has left position of 0 after ordering can be treated as the main screen
            Screen[] allScreens = Screen.AllScreens;

            // Make a new array with the same contents
            Screen[] orderedScreens = new Screen[allScreens.Length];
            allScreens.CopyTo(orderedScreens, 0);

            // Order it
            Array.Sort(orderedScreens, CompareScreens);

            return orderedScreens;
        }

        /// <summary>
        /// Sorts by top then left
        /// </summary>
        private static int CompareScreens(Screen screen1, Screen screen2)
        {
            int value = screen1.WorkingArea.Top.CompareTo(screen2.WorkingArea.Top);
            if (value != 0)
                return value;

            return screen1.WorkingArea.Left.CompareTo(screen2.WorkingArea.Left);
        }

        /// <summary>
        /// Takes the first screen whose cumulative width and height both reach the window's
        /// top-left corner. Running totals assume the screens are laid out one after another.
        /// Defaults to 0.
        /// </summary>
        private static int GetCurrentScreen(Window currentWindow)
        {
            // This compares the left and top with WPF window properties
            //   note that it is ordered! Main screen should be index 0
            int totalWidth = 0;
            int totalHeight = 0;
            Screen[] orderedScreens = GetOrderedScreens();

            for (int i = 0; i < orderedScreens.Length; i++)
            {
                totalWidth += orderedScreens[i].WorkingArea.Width;
                totalHeight += orderedScreens[i].WorkingArea.Height;
                if ((currentWindow.Left <= totalWidth) && (currentWindow.Top <= totalHeight))
                {
                    return i;
                }
            }
            return 0;
        }

    }
}
