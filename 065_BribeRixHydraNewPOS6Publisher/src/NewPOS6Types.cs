using System;

namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The type of COD message
	/// </summary>
	public enum CODMessageType
	{
		/// <summary>
		/// The numbers are fixed explicitly, so reordering the members does not change the stored
		/// values.
		/// </summary>
		Undefined = 0,
		ORDER_VIEW = 1,
		INIT = 2,
		ALIVE = 3,
		REFRESH_STATUS = 4
	};

	/// <summary>
	/// Delegate for the COD service message arrived event
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void CODServiceMessageArrivedDelegate(object sender, NewPOS6MessageEventArgs e);

	/// <summary>
	/// Delegate for the hub hook message arrived event
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void HubHookMessageArrivedDelegate(object sender, NewPOS6MessageEventArgs e);

	/// <summary>
	/// The type of NewPOS6 message
	/// </summary>
	public enum NewPOS6MessageType
	{
		/// <summary>
		/// Explicit values keep each type's number the same if the members are reordered.
		/// </summary>
		HubHook = 0,
		CODService = 1,
		TLD = 2,
		/// <summary>
		/// Order frames come in through the hub hook, so an order message is a hub hook message.
		/// </summary>
		Order = HubHook
	};
}
