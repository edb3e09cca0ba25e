/*
 * Do-nothing LineDisplay driver: opening only writes a debug log line, and every async operation
 * returns one of two shared, already completed tasks. Callers get an empty status or an empty
 * marquee support result without any device being involved. The Logger must be imported through
 * MEF before OpenDevice runs, because OpenDevice dereferences it.
 */
using ZaldeVio.Framework.Logging;
using System;
using ZaldeVio.Contracts.LineDisplay.Models;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

namespace ZaldeVio.Contracts.LineDisplay
{
	public class NullLineDisplayDriver : LineDisplayDriverBase
	{
		/// <summary>
		/// The logger used by the service.
		/// </summary>
		[Import]
		internal ILogger Logger { get; set; }

		private static readonly LineDisplayStatus NullLineDisplayStatusStatus = new LineDisplayStatus();
		/// <summary>
		/// Built once and shared by all instances, so every status-returning method hands back this
		/// same completed task and the same status object.
		/// </summary>
		private static readonly Task<LineDisplayStatus> ResolvedTask = TaskEx.FromResult(NullLineDisplayStatusStatus);

		private static readonly LineDisplayMarqueeSupport ResolvedMarqueeSupportTask = new LineDisplayMarqueeSupport();
		private static readonly Task<LineDisplayMarqueeSupport> ResolvedSupportTask = TaskEx.FromResult(ResolvedMarqueeSupportTask);

		/// <see cref="ILineDisplayDriver"/>
		public override void OpenDevice()
		{
			Logger.WriteDebug("Null Object for LineDisplay, without any functionality, has been loaded.");
		}

        #region ILineDisplayDriver Members

        /// <see cref="ILineDisplayDriver"/>
        public override Task<LineDisplayStatus> EnableAsync()
		{
			return ResolvedTask;
		}

		/// <see cref="ILineDisplayDriver"/>
		public override Task<LineDisplayStatus> DisableAsync()
		{
			return ResolvedTask;
		}

		/// <see cref="ILineDisplayDriver"/>
		public override Task<LineDisplayStatus> DisplayAsync(byte[][] binaryLines, MarqueeType marqueeType)
		{
			// The arguments are ignored, including null or empty arrays, so nothing is validated
			// or shown.
			return ResolvedTask;
		}

		/// <see cref="ILineDisplayDriver"/>
		public override Task<LineDisplayStatus> DisplayRawAsync(byte[] rawBytes)
		{
			return ResolvedTask;
		}

		/// <see cref="ILineDisplayDriver"/>
		public override Task<LineDisplayMarqueeSupport> GetMarqueeSupportAsync()
		{
			// Both marquee flags keep their default value of false.
			return ResolvedSupportTask;
		}

		/// <see cref="ILineDisplayDriver"/>
		public override Task<LineDisplayStatus> GetStatusAsync()
		{
			return ResolvedTask;
		}

		#endregion ILineDisplayDriver Members
	}
}
