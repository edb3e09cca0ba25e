/*
 * Shared, pre-built tasks: completed, canceled, cached true and false results, and Never, whose
 * completion source is never set, so it never finishes.
 */
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.Utility
{
	public static class Tasks
	{
		public static readonly Task CompletedTask = TaskEx.FromResult<byte>(0);

		public static readonly Task Never = new TaskCompletionSource<byte>().Task;

		public static readonly Task Canceled = CreateCanceledTask();

		public static readonly Task<bool> True = TaskEx.FromResult(true);

		public static readonly Task<bool> False = TaskEx.FromResult(false);

		private static Task CreateCanceledTask()
		{
			var completionSource = new TaskCompletionSource<byte>();

			completionSource.SetCanceled();

			return completionSource.Task;
		}
	}
}
