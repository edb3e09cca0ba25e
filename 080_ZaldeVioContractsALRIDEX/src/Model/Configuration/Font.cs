/*
 * Parses a dash-separated font description such as "Arial-Bold-12" into a lowercase family,
 * CSS-style weight and style keywords, and a size. Equality and hashing compare these parsed
 * fields.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
	using System.ComponentModel;
	using System.Globalization;

	public class Font
	{
		public Font(string fontDescription)
		{
			// Needs at least three parts or the indexing below throws; extra parts are ignored.
			var font = fontDescription.Split('-');

			Description = fontDescription;
			Family = font[0].ToLower();
			// The second part sets either weight or style: "Italic" gives normal weight with
			// italic style, and unknown text gives normal weight with an empty style.
			Weight = font[1].ToUpper() == "BOLD" ? "bold" : "normal";
			Style = font[1].ToUpper() == "ITALIC" ? "italic" : "";
			// Invariant culture lets "10.5" parse the same under any locale.
			Size = float.Parse(font[2], CultureInfo.InvariantCulture);
		}

		public float Size { get; private set; }

		public string Style { get; private set; }

		public string Weight { get; private set; }

		public string Family { get; private set; }

		public string Description { get; private set; }

		/// <summary>
		/// Description is left out, so "Arial-Bold-12" and "ARIAL-bold-12.0" are equal.
		/// </summary>
		protected bool Equals(Font other)
		{
			return this.Size.Equals(other.Size) && string.Equals(this.Style, other.Style) && string.Equals(this.Weight, other.Weight) && string.Equals(this.Family, other.Family);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			return this.Equals((Font)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The hash uses the same fields as Equals, so equal fonts hash equal.
				var hashCode = this.Size.GetHashCode();
				hashCode = (hashCode * 397) ^ (this.Style != null ? this.Style.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (this.Weight != null ? this.Weight.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (this.Family != null ? this.Family.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
