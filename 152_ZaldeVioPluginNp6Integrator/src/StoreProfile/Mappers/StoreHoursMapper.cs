/*
 * Turns the StoreHours element of the plugin's store database XML into an Hours list section, with
 * one entry per Hours element, each carrying an AreaName and a WeekDays list. GetStoreHours saves
 * the plugin instance, and GetHours reads that instance when the list builder asks for entries.
 * SetHours then writes each ParsedHour and its ParsedWeekDay values as string parameters.
 * ParsedHour and ParsedWeekDay carry the parsed attributes from the XML step to the writing step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using XElement = System.Xml.Linq.XElement;
using XName = System.Xml.Linq.XName;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Mappers
{
	[Export(typeof (IStoreHoursMapper))]
	public class StoreHoursMapper : IStoreHoursMapper
	{
		private INp6IntegratorPlugin _instance;

		[Import]
		internal ILogger Logger;
		
		public void GetStoreHours(IConfigurationSectionBuilder builder, INp6IntegratorPlugin instance)
		{
			_instance = instance;
			builder.ForListSubSection("Hours", sectionBuilder => sectionBuilder.FromCustomEntity(GetHours, SetHours));
		}

		private void SetHours(IConfigurationSectionBuilder builder, ParsedHour parsedHour)
		{
			builder.SetParameter("AreaName", parsedHour.AreaName);
			builder.ForListSubSection("WeekDays", sectionBuilder => sectionBuilder.FromCustomEntity(() => parsedHour.WeekDays, (configurationSectionBuilder, s) =>
			{
				configurationSectionBuilder.SetParameter("Name", s.Name);
				configurationSectionBuilder.SetParameter("Closed", s.Closed);
				configurationSectionBuilder.SetParameter("Open24Hrs", s.Open24Hrs);
				configurationSectionBuilder.SetParameter("OpenTime", s.OpenTime);
				configurationSectionBuilder.SetParameter("CloseTime", s.CloseTime);
			}));
		}

		private IEnumerable<ParsedHour> GetHours()
		{
			// Only the first StoreHours element found anywhere in the document is used; if there
			// is none, the result is an empty list.
			var xHourRoot = _instance.StoreDbXml.Descendants("StoreHours").FirstOrDefault();
			if (xHourRoot == null)
			{
				return new ParsedHour[0];
			}
			else
			{
				// Only direct Hours children count, and any other child element is ignored.
				var xHourElements = xHourRoot.Elements().Where(c => c.Name == "Hours");
				var xHoursList = xHourElements as IList<XElement> ?? xHourElements.ToList();
				if(!xHoursList.Any())
				{
					return new ParsedHour[0];
				}
				// Select is lazy, so the Hours elements are parsed when the result is enumerated,
				// and again on each later enumeration.
				return xHoursList.Select(xHours =>
				{
					var hours = new ParsedHour
					{
						AreaName = xHours.GetAttribute("areaName")
					};
					// Uses Descendants rather than Elements, so Weekday elements nested at any
					// depth below an Hours element are collected, in document order.
					xHours.Descendants("Weekday").ForEach(c =>
					{
						// Every value stays a string; the second GetAttribute argument supplies
						// "false" for the two flags and the text of TimeSpan.MinValue for the two
						// times.
						ParsedWeekDay item = new ParsedWeekDay
						{
							Name = c.GetAttribute("name"),
							Closed = c.GetAttribute("closed", "false"),
							Open24Hrs = c.GetAttribute("open24hrs", "false"),
							OpenTime = c.GetAttribute("openTime", TimeSpan.MinValue.ToString()),
							CloseTime = c.GetAttribute("closeTime", TimeSpan.MinValue.ToString())
						};
						hours.WeekDays.Add(item);
					});
					return hours;
				});
			}
		}
	}

	public class ParsedHour
	{
		public string AreaName { get; set; }

		public List<ParsedWeekDay> WeekDays { get; set; }

		/// <summary>
		/// WeekDays starts as an empty list so GetHours can add to it without a null check.
		/// </summary>
		public ParsedHour()
		{
			WeekDays = new List<ParsedWeekDay>();
		}
	}

	public class ParsedWeekDay
	{
		public string Name { get; set; }
		public string Closed { get; set; }
		public string Open24Hrs { get; set; }
		public string OpenTime { get; set; }
		public string CloseTime { get; set; }
	}
}
