using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.Microkernel
{
	/// <summary>
	/// Container for various helper methods.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// Performs the action ignoring all exceptions.
		/// </summary>
		/// <param name="action">The action. Can be <c>null</c>.</param>
		public static void IgnoreErrors(Action action)
		{
			try
			{
				if (action != null)
					action();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Performs the action ignoring all exceptions.
		/// </summary>
		/// <param name="action">The action. Can be <c>null</c>.</param>
		public static void IgnoreErrors<T>(Action<T> action, T arg1)
		{
			try
			{
				if (action != null)
					action(arg1);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Performs the action ignoring all exceptions.
		/// </summary>
		/// <param name="action">The action. Can be <c>null</c>.</param>
		public static void IgnoreErrors<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			// Unlike the other overloads, a null action here throws inside the try, and that
			// exception is swallowed.
			try
			{
				action(arg1, arg2);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Performs the specified action with a number of retries.
		/// </summary>
		/// <param name="action">A function to be retried.</param>
		/// <param name="retries">The maximum number of attempts.</param>
		/// <param name="delay">The delay between attempts.</param>
		public static void ExecuteWithRetry(Action action, int retries, TimeSpan delay)
		{
			int attempt = 0;
			// A retries value of 0 or less runs the action zero times. With 3, the action runs at
			// most three times.
			while (attempt++ < retries)
			{
				try
				{
					action();
				}
				catch
				{
					// On the last failed attempt the original exception is rethrown unchanged.
					// Earlier failures are swallowed after a sleep.
					if (attempt >= retries)
						throw;

					Thread.Sleep(delay);
					continue;
				}

				break;
			}
		}

		/// <summary>
		/// Performs the specified action with a number of retries.
		/// </summary>
		/// <param name="action">A function to be retried.</param>
		/// <param name="retries">The maximum number of attempts.</param>
		/// <param name="delay">The delay between attempts.</param>
		public static async Task ExecuteWithRetryAsync(Func<Task> action, int retries, TimeSpan delay)
		{
			int attempt = 0;
			while (attempt++ < retries)
			{
				try
				{
					await action();
					break;
				}
				catch
				{
					if (attempt >= retries)
						throw;
				}

				// This delay is reached only after a failure, because success breaks out of the
				// loop first.
				await TaskEx.Delay(delay);
			}
		}

		/// <summary>
		/// Make the path of a file relative to another file or folder.
		/// </summary>
		/// <param name="fromPath">Containing folder from path.</param>
		/// <param name="toPath">To path.</param>
		/// <returns>
		/// Returns the string path of the <paramref name="toPath"/> relative to the <paramref name="fromPath"/>.
		/// </returns>
		public static string MakeRelativePath([NotNull] string fromPath, [NotNull] string toPath)
		{
			fromPath = Path.GetFullPath(fromPath);
			toPath = Path.GetFullPath(toPath);

			// Paths are compared component by component, ignoring case. For "C:\a\b" and
			// "C:\a\c\d" the shared prefix has length 2, so the result is "..\c\d".
			string[] fromTokens = fromPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
			string[] toTokens = toPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

			int length;
			for (length = 0; length < fromTokens.Length && length < toTokens.Length; ++length)
			{
				if (!fromTokens[length].Equals(toTokens[length], StringComparison.InvariantCultureIgnoreCase))
					break;
			}

			// With no common root, such as different drives, the absolute target path is returned.
			if (length == 0)
				return toPath;

			StringBuilder sb = new StringBuilder();

			for (int i = length; i < fromTokens.Length; ++i)
				sb.Append("..").Append(Path.DirectorySeparatorChar);

			for (int i = length; i < toTokens.Length; ++i)
				sb.Append(toTokens[i]).Append(Path.DirectorySeparatorChar);

			if (sb.Length > 0)
				sb.Length--; // Remove last slash
			return sb.ToString();

		}

		/// <summary>
		/// Clones the specified instance (uses a very slow way of copying).
		/// </summary>
		/// <typeparam name="T">Any object that is able to be serialized.</typeparam>
		/// <param name="obj">An object to clone.</param>
		/// <returns>The copy of <paramref name="obj"/> parameter.</returns>
		public static T Clone<T>(T obj)
		{
			using (var memoryStream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				// The object graph must be serializable for BinaryFormatter, otherwise this
				// throws.
				formatter.Serialize(memoryStream, obj);
				memoryStream.Position = 0;

				return (T) formatter.Deserialize(memoryStream);
			}
		}
	}
}
