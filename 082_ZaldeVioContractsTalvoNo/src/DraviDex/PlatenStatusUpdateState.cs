using System;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
	/// <summary>
	/// PlatenStatusUpdateState was only sent by UpdatePlatenStatusMessage. UpdatePlatenStatusMessage was sent by GalleDor to TalvoNo.SmartRouting.
	/// It was used for the communication about if the grill status was changed.
	/// We can't count on this comunication since if SmartRouting is down the settings will never be changed afterwards.
	/// </summary>
	[Obsolete("SmartRouting will no longer receive this State, instead it will receive the PlatenStatusRefreshState")]
	public class PlatenStatusUpdateState : PlatenStatusStateBase
	{
		[Obsolete("LANRAREL Will change the state, and will only inform SmartRouting about the change. Use State instead")]
		public bool Enabled { get; set; }

		[Obsolete("SmartRouting doesn't need to know the placed proteins any more. Don't use this.")]
		public IEnumerable<string> PlacedProteinKeys { get; set; }
	}
}
