/*
 * Lets a borderless window be dragged, minimized, maximized or restored, and closed through three
 * routed commands. When the element loads, it finds its host window, makes a left-button press
 * anywhere on it drag the window, and binds the commands there. The execute handlers then act on
 * that remembered window.
 */
using System.Windows;
using System.Windows.Input;

namespace TestHarness.Style
{
	public class WindowCommands : FrameworkElement
	{
		public static readonly RoutedCommand MinimizeCommand = new RoutedCommand();
		public static readonly RoutedCommand MaximizeCommand = new RoutedCommand();
		public static readonly RoutedCommand CloseCommand = new RoutedCommand();

		/// <summary>
		/// Set on the first load into a window and null until then, which is why each execute
		/// handler checks it.
		/// </summary>
		private Window window;

		public WindowCommands()
		{
			Loaded += WindowCommands_Loaded;
		}

		private void WindowCommands_Loaded(object sender, RoutedEventArgs e)
		{
			Window found = Window.GetWindow(this);
			// A reload into the same window keeps the handlers and bindings already added to it.
			if (found == null || found == window) return;
			window = found;
			// DragMove throws unless the left button is down; here it runs from that button's own
			// press.
			window.MouseLeftButtonDown += (s2, e2) => { window.DragMove(); };
			window.CommandBindings.Add(new CommandBinding(MinimizeCommand, ExecuteMinimize, CanExecuteMinimize));
			window.CommandBindings.Add(new CommandBinding(MaximizeCommand, ExecuteMaximize, CanExecuteMaximize));
			window.CommandBindings.Add(new CommandBinding(CloseCommand, ExecuteClose, CanExecuteClose));
		}

		private void ExecuteMinimize(object sender, ExecutedRoutedEventArgs e)
		{
			if(window != null)
				window.WindowState = WindowState.Minimized;
		}

		private void CanExecuteMinimize(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ExecuteMaximize(object sender, ExecutedRoutedEventArgs e)
		{
			if (window == null)
				return;
			// A maximized window goes back to Normal, and any other state, minimized included,
			// becomes Maximized.
			if (window.WindowState == WindowState.Maximized)
				window.WindowState = WindowState.Normal;
			else
				window.WindowState = WindowState.Maximized;
		}

		private void CanExecuteMaximize(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ExecuteClose(object sender, ExecutedRoutedEventArgs e)
		{
			if (window != null)
				window.Close();
		}

		private void CanExecuteClose(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}
	}
}
