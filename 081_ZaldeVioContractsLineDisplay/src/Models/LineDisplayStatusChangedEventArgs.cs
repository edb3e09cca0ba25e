using System;
using ZaldeVio.Contracts.LineDisplay.Models;

namespace ZaldeVio.Contracts.LineDisplay.Models
{
	/// <summary>
	/// Line Display status event arguments
	/// </summary>
	public class LineDisplayStatusChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Line Display status.
		/// </summary>
		public LineDisplayStatus Status { get; set; }
	}
}
