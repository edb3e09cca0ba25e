using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.LineDisplay.Models;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ZaldeVio.Contracts.LineDisplay
{
	/// <summary>
	/// LineDisplay service interface. All methods are relative to the currently enabled device.
	/// </summary>
	[ServiceContract()]
	public interface ILineDisplay : IService
	{
		#region Methods

		/// <summary>
		/// Enables the \'LineDisplay\'.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebInvoke()]
		LineDisplayStatus Enable();

		/// <summary>
		/// Disables the \'LineDisplay\'.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebInvoke()]
		LineDisplayStatus Disable();

		/// <summary>
		/// Displays the text message while executing the marquee type.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebInvoke()]
		LineDisplayStatus DisplayText(string[] lines, MarqueeType marqueeType);

		/// <summary>
		/// Displays the raw bytes to the device.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebInvoke()]
		LineDisplayStatus DisplayRaw(byte[] rawBytes);

		/// <summary>
		/// Displays the binary data based on the selected marquee type.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebInvoke()]
		LineDisplayStatus DisplayBinary(byte[][] binaryLines, MarqueeType marqueeType);

		/// <summary>
		/// Gets the horizontal and vertical support for marquee (arrow or scroll).
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayMarqueeSupport"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebGet()]
		LineDisplayMarqueeSupport GetMarqueeSupport();

		/// <summary>
		/// Gets the current status of the LineDisplay.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayStatus"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebGet()]
		LineDisplayStatus GetStatus();

		/// <summary>
		/// Gets the number of rows and columns of the LineDisplay.
		/// </summary>
		/// <returns>
		/// The <see cref="LineDisplayOptions"/> corresponding to the LineDisplay.
		/// </returns>
		[OperationContract(), WebGet()]
		LineDisplayOptions GetLineDisplayOptions();

		#endregion
	}
}
