/*
 * Builds a screen definition from an XML Screen element: basic attributes are read with defaults,
 * Action children become ScreenAction objects, and Button children are grouped by the type that
 * ButtonDecoder derives from the screen type and each button's number. The groups fill separate
 * carousel, product, footer and other lists. Product buttons are filtered against the product
 * database and sorted by number. Clone copies every list item by item, and equality compares
 * screens by Number alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Configuration.Entities;

namespace SYROTO.NewPOS.Configuration.Entities
{
	public class Screen : ICloneable
	{	
		/// <summary>
		/// XML attribute names read from a Screen element by the XML constructor.
		/// </summary>
		internal struct Attributes
		{
			internal const string Number = "number";
			internal const string Title = "title";
			internal const string ScreenType = "type";
			internal const string BgColor = "bgcolor";
			internal const string DayPart = "daypart";
			internal const string BackgroundImage = "bgimage";
		}

		internal struct Elements
		{
			internal const string Screen = "Screen";
			internal const string Action = "Action";
			internal const string Button = "Button";
		}

		public Screen()
		{
			Number = 0;
			Title = string.Empty;
			ScreenType = string.Empty;
			BackgroundImage = string.Empty;
			Actions = new List<ScreenAction>();
			CarouselButtons = new List<CarouselButton>();
			ProductButtons = new List<ProductButton>();
			FooterButtons = new List<FooterButton>();
			OtherButtons = new List<Button>();
		}

		/// <summary>
		/// ScreenType is assigned before the buttons are grouped because the decoder needs it. A
		/// missing number attribute becomes -1, and a non-numeric value makes int.Parse throw.
		/// Child objects receive this screen before its button lists are assigned. Buttons decoded
		/// as Unknown go into no list.
		/// </summary>
		public Screen(XElement screen, XDocument originalXDoc)
		{
			// screen basic properties
			Number = int.Parse(DbUtils.RetrieveAttribute(screen, Attributes.Number, "-1"));
			Title = FormatHelper.TranslateSymbols(DbUtils.RetrieveAttribute(screen, Attributes.Title, string.Empty));
			ScreenType = DbUtils.RetrieveAttribute(screen, Attributes.ScreenType, string.Empty);
			this.DayPart = DbUtils.RetrieveAttribute(screen, Attributes.DayPart, string.Empty);
			BackgroundImage = DbUtils.RetrieveAttribute(screen, Attributes.BackgroundImage, string.Empty);

			// render screen actions
			Actions = screen.Elements(Elements.Action).Select(action => new ScreenAction(action, this, originalXDoc)).ToList();

			// render buttons by button type
			var grpButtons = screen.Elements(Elements.Button)
				.GroupBy(e => ButtonDecoder.DecodeButtonType(ScreenType, int.Parse(DbUtils.RetrieveAttribute(e, Button.Attributes.Number, "-1"))));

			// render carousel buttons
			CarouselButtons = grpButtons
							.Where(g => g.Key == ButtonDecoder.ButtonType.Carousel)
							.SelectMany(g => g.Select(xel => new CarouselButton(xel, this, originalXDoc))).ToList();

			// render product buttons order by button number
			ProductButtons = grpButtons
							.Where(g => g.Key == ButtonDecoder.ButtonType.Product)
							.SelectMany(g => g.Select(xel => new ProductButton(xel, this, originalXDoc)))
							.Where(pb => 
							{
								// Buttons with no product code or code "0" are kept unchecked. Any
								// other code is kept only if ProductDb returns a product whose
								// status is Active, so a button pointing at an inactive product is
								// dropped.
								if (string.IsNullOrEmpty(pb.ProductCode) || pb.ProductCode == "0")
								{
									return true;
								}
								else
								{
									var product = NewPOSHelper.ProductDb[pb.ProductCode];
									return product != null && product.StatusCode == ProductStatusCode.Active;
								}
							})
							.OrderBy(pb => pb.Number)
							.ToList();

			// render footer buttons
			FooterButtons = grpButtons
							.Where(g => g.Key == ButtonDecoder.ButtonType.Footer)
							.SelectMany(g => g.Select(xel => new FooterButton(xel, this, originalXDoc))).ToList();

			// render others buttons
			OtherButtons = grpButtons
							.Where(g => g.Key != ButtonDecoder.ButtonType.Unknown && g.Key != ButtonDecoder.ButtonType.Footer && g.Key != ButtonDecoder.ButtonType.Product && g.Key != ButtonDecoder.ButtonType.Carousel)
							.SelectMany(g => g.Select(xel => new Button(xel, this, originalXDoc))).ToList();
		}

		/// <summary>
		/// Concatenates the lists on each read in the order carousel, product, footer, other, so
		/// later changes to the lists show up. Buttons decoded as Unknown are never included.
		/// </summary>
		public IEnumerable<Button> Buttons
		{
			get
			{
				return CarouselButtons.Concat<Button>(ProductButtons).Concat(FooterButtons).Concat(OtherButtons);
			}
		}

		[XmlAttribute]
		public int Number { get; set; }

		[XmlAttribute]
		public string Title { get; set; }

		[XmlAttribute]
		public string ScreenType { get; set; }

		public List<ScreenAction> Actions { get; set; }

		public List<CarouselButton> CarouselButtons { get; set; }

		public List<ProductButton> ProductButtons { get; set; }

		public List<FooterButton> FooterButtons { get; set; }

		public List<Button> OtherButtons { get; set; }

		public string BackgroundImage { get; set; }

		public string DayPart { get; private set; }

		/// <summary>
		/// Starts from the parameterless constructor and replaces its empty lists. Each list item
		/// is copied through its own Clone; the as cast yields null for an item whose Clone returns
		/// another type. DayPart can be set here despite its private setter because this code is
		/// inside the class.
		/// </summary>
		public object Clone()
		{
			return new Screen
			{
				Actions = this.Actions.Select(a => a.Clone() as ScreenAction).ToList(),
				CarouselButtons = this.CarouselButtons.Select(cb => cb.Clone() as CarouselButton).ToList(),
				ProductButtons = this.ProductButtons.Select(cb => cb.Clone() as ProductButton).ToList(),
				FooterButtons = this.FooterButtons.Select(cb => cb.Clone() as FooterButton).ToList(),
				OtherButtons = this.OtherButtons.Select(cb => cb.Clone() as Button).ToList(),
				Number = this.Number,
				Title = this.Title,
				ScreenType = this.ScreenType,
				BackgroundImage = this.BackgroundImage,
				DayPart = this.DayPart
			};
		}

		/// <summary>
		/// Only Number is compared, so two screens with different titles but the same number are
		/// equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			Screen screen = obj as Screen;
			// The cast makes this call the overloaded operator. A null screen hits its
			// ReferenceEquals check and returns true, so this branch returns false.
			if (screen == (Screen)null)
			{
				return false;
			}

			return this.Number == screen.Number;			
		}

		/// <summary>
		/// The ReferenceEquals check covers two nulls or the same instance. The object casts keep
		/// the null tests from calling this operator again.
		/// </summary>
		public static bool operator ==(Screen a, Screen b)
		{
			if (Object.ReferenceEquals(a, b))
			{
				return true;
			}
			if ((object)a == null || (object)b == null)
			{
				return false;
			}

			return a.Equals(b);
		}

		public static bool operator !=(Screen a, Screen b)
		{
			return !(a == b);
		}
	}
}
