using System;
using ZaldeVio.Framework.DriverContracts;
using ZaldeVio.Contracts.LineDisplay.Models;
using System.Threading.Tasks;

namespace ZaldeVio.Contracts.LineDisplay
{
	/// <summary>
	/// A service-oriented interface to communicate to a LineDisplay.
	/// </summary>
	public interface ILineDisplayDriver : IDriver, IDisposable
	{
	    #region Methods

		/// <summary>
		/// Notifies subscribers when the status of the device changes.
		/// </summary>
		event EventHandler<LineDisplayStatusChangedEventArgs> LineDisplayStatusChanged;

        /// <summary>
        /// Enables the \'LineDisplay\'.
        /// </summary>
        /// <returns>
        /// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
        /// </returns>
        Task<LineDisplayStatus> EnableAsync();

		/// <summary>
		/// Disables the \'LineDisplay\'.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		Task<LineDisplayStatus> DisableAsync();

		/// <summary>
		/// Displays the binary data based on the selected marquee type.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		Task<LineDisplayStatus> DisplayAsync(byte[][] binaryLines, MarqueeType marqueeType);

		/// <summary>
		/// Displays the raw bytes to the device.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		Task<LineDisplayStatus> DisplayRawAsync(byte[] rawBytes);

		/// <summary>
		/// Gets the horizontal and vertical support for marquee (arrow or scroll).
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayMarqueeSupport"/> corresponding to the LineDisplay.
		/// </returns>
		Task<LineDisplayMarqueeSupport> GetMarqueeSupportAsync();

		/// <summary>
		/// Gets the current status of the LineDisplay.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		Task<LineDisplayStatus> GetStatusAsync();
		#endregion
	}
}
