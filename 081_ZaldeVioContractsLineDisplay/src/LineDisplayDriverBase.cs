using System;
using ZaldeVio.Contracts.LineDisplay.Models;
using System.Threading.Tasks;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.LineDisplay
{
	/// <summary>
	/// Base class for LineDisplay Drivers
	/// </summary>
	public abstract class LineDisplayDriverBase : DriverBase, ILineDisplayDriver
	{
		#region ILineDisplayDriver members

		/// <see cref="ILineDisplayDriver"/>
		public abstract Task<LineDisplayStatus> EnableAsync();

		/// <see cref="ILineDisplayDriver"/>
		public abstract Task<LineDisplayStatus> DisableAsync();

		/// <see cref="ILineDisplayDriver"/>
		public abstract Task<LineDisplayStatus> DisplayAsync(byte[][] binaryLines, MarqueeType marqueeType);

		/// <see cref="ILineDisplayDriver"/>
		public abstract Task<LineDisplayStatus> DisplayRawAsync(byte[] rawBytes);

		/// <see cref="ILineDisplayDriver"/>
		public abstract Task<LineDisplayMarqueeSupport> GetMarqueeSupportAsync();

		/// <see cref="ILineDisplayDriver"/>
		public abstract Task<LineDisplayStatus> GetStatusAsync();

		/// <summary>
		/// Event invoked when the status of the LineDisplay device has changed.
		/// </summary>
		public event EventHandler<LineDisplayStatusChangedEventArgs> LineDisplayStatusChanged;

		#endregion ILineDisplayDriver members

		/// <summary>
		/// Method to notify subscribers of changes to the LineDisplay status,
		/// raises the LineDisplayStatusChanged event.
		/// </summary>
		/// <param name="status"></param>
		protected void OnLineDisplayStatusChanged(LineDisplayStatusChangedEventArgs status)
		{
			// Copying the delegate first means a subscriber removed on another thread between the
			// null check and the call cannot leave a null handler to invoke.
			var handler = LineDisplayStatusChanged;
			// With no subscribers nothing is raised, so status changes before anyone subscribes
			// are simply lost.
			if (handler != null)
				handler(this, status);
		}
	}
}
