/*
 * Maps a production XML element onto a ProductDbProduction. ToProduction reads flat values
 * directly and hands nested parts to helpers: the display, grillable and buffer-engine helpers
 * each return a default instance when their element is absent. GetAlridexRoutes collects numeric
 * route ids. GetPipeSeparatedIntegers parses pipe-delimited lists. A null element yields a default
 * ProductDbProduction instead of null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
	internal static class ProductionXElementExtensions
	{
		/// <summary>
		/// Shared separator array for Split, so each call does not allocate a new one.
		/// </summary>
		private static readonly char[] PipeSeparator = {'|'};

		public static ProductDbProduction ToProduction(this XElement element)
		{
			if (element == null)
			{
				return new ProductDbProduction();
			}

			// TriggerDisplayOnOrb passes true as its fallback argument, while the other boolean
			// flags here pass none.
			var triggerDisplayOnOrb = element.Element("TriggerDisplayOnOrb").GetBooleanValueOrDefault(true);
			var substitutionGrill = element.Element("SubstitutionGrill");
			return new ProductDbProduction
			       {
				       AutoGrill = element.Element("AutoGrill").GetBooleanValueOrDefault(),
				       AlridexDisplay = element.GetAlridexDisplay(),
				       Grillable = element.GetGrillable(),
				       AlridexRoutes = element.GetAlridexRoutes().ToList(),
				       BunPrepTypeId = element.Element("BunPrepTypeID").GetIntegerValueOrDefault(),
				       Ppg = element.Element("PPG")?.Value ?? string.Empty,
				       UseBufferEngine = element.GetUseBufferEngine(),
				       NgAbsCode = element.Element("NGABSCode")?.Value ?? string.Empty,
				       NgAbsVolume = element.Element("NGABSVolume")?.Value ?? string.Empty,
				       TriggerDisplayOnOrb = triggerDisplayOnOrb,
				       DisplayNumbersInsteadofModifiers = element.Element("DisplayNumbersInsteadofModifiers").GetBooleanValueOrDefault(),
				       NonRequiredChoices = element.Element("NonRequiredChoices").GetPipeSeparatedIntegers().ToList(),
				       TargetSubstitutionItem = substitutionGrill?.Element("TargetSubstitutionItem").GetIntegerValueOrDefault() ?? 0,
				       SourceSubstitutionItems = (substitutionGrill?.Element("SourceSubstitutionItems")).GetPipeSeparatedIntegers().ToList(),
			       };
		}

		private static AlridexDisplay GetAlridexDisplay(this XElement element)
		{
			// Display flags are read from the KVSdisplay child and its attributes.
			var alridexDisplayElement = element.Element("KVSdisplay");
			if (alridexDisplayElement == null)
			{
				return new AlridexDisplay();
			}

			return new AlridexDisplay
			       {
				       showOnMFY = alridexDisplayElement.Attribute("showOnMFY").GetBooleanValueOrDefault(),
				       showOnMain = alridexDisplayElement.Attribute("showOnMain").GetBooleanValueOrDefault(),
				       doNotDecompVM = alridexDisplayElement.Attribute("doNotDecompVM").GetBooleanValueOrDefault(),
				       showOnSummary = alridexDisplayElement.Attribute("showOnSummary").GetBooleanValueOrDefault(),
			       };
		}

		private static Grillable GetGrillable(this XElement element)
		{
			var grillableElement = element.Element("Grillable");
			if (grillableElement == null)
			{
				// Returning an empty Grillable instead of null means callers can read Status
				// without a null check.
				return new Grillable();
			}

			return new Grillable
			       {
				       Status = grillableElement.Attribute("status").GetBooleanValueOrDefault(),
				       DoNotPrint = grillableElement.Attribute("doNotPrint").GetBooleanValueOrDefault(),
			       };
		}

		/// <summary>
		/// Routes from every ALRIDEXRoutes element are merged; a route without a numeric id is skipped.
		/// </summary>
		private static IEnumerable<int> GetAlridexRoutes(this XElement element)
		{
			// Because Elements is applied to a sequence, Route children are gathered across all
			// ALRIDEXRoutes elements in document order. A Route with no id attribute gives null
			// and is filtered out.
			return element.Elements("ALRIDEXRoutes")
			              .Elements("Route")
			              .Select(route => route.Attribute("id")?.Value.ToNullableInteger())
			              .Where(id => id.HasValue)
			              .Select(id => id.Value);
		}

		private static UseBufferEngine GetUseBufferEngine(this XElement element)
		{
			var useBufferEngine = element.Element("UseBufferEngine");
			if (useBufferEngine == null)
			{
				// As with the other helpers, an absent element yields a default object rather than
				// null.
				return new UseBufferEngine();
			}

			return new UseBufferEngine
			       {
				       Status = useBufferEngine.Attribute("status").GetBooleanValueOrDefault(),
				       IsBunBuffer = useBufferEngine.Attribute("isBunBuffer").GetBooleanValueOrDefault(),
			       };
		}

		private static IEnumerable<int> GetPipeSeparatedIntegers(this XElement element)
		{
			// A null element gives a null array, which NullAsEmpty handles. RemoveEmptyEntries
			// drops blanks, so "4||7" splits to "4" and "7". Items whose ToNullableInteger result
			// has no value are then discarded.
			return (element?.Value.Split(PipeSeparator, StringSplitOptions.RemoveEmptyEntries))
			              .NullAsEmpty()
			              .Select(item => item.ToNullableInteger())
			              .Where(item => item.HasValue)
			              .Select(item => item.Value);
		}
	}
}
