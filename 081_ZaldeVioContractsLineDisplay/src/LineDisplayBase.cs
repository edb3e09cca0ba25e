/*
 * Derives from ServiceBase and implements ILineDisplay by declaring every one of its eight
 * operations abstract, covering enable, disable, text, raw and binary display, and the status,
 * marquee and options queries. The class adds no state or logic of its own.
 */
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.LineDisplay.Models;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ZaldeVio.Contracts.LineDisplay
{
    /// <summary>
    /// A concrete service must override every method. The WCF contract attributes are taken from
    /// ILineDisplay, so overrides need not repeat them.
    /// </summary>
    public abstract class LineDisplayBase : ServiceBase, ILineDisplay
	{
		#region Service method implementations

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayStatus Enable();

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayStatus Disable();

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayStatus DisplayText(string[] lines, MarqueeType marqueeType);

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayStatus DisplayRaw(byte[] rawBytes);

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayStatus DisplayBinary(byte[][] binaryLines, MarqueeType marqueeType);

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayMarqueeSupport GetMarqueeSupport();

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayStatus GetStatus();

		/// <see cref="ILineDisplay"/>
		public abstract LineDisplayOptions GetLineDisplayOptions();
		#endregion Service method implementations
	}
}
