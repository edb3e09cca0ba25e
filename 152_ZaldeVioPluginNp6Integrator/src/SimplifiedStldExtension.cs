/*
 * Acts only when a WAY service is marked startonload. In that case it registers the SimplifiedStld
 * plugin and builds that plugin's section from the store profile, WAY settings and store XML. It
 * then rebuilds the section's daypart table and copies a configured interval into the STLDConsumer
 * section. Finally it polls over messaging for an XML-RPC URL, stopping once ConfigureXmlRpcUrl
 * stores one or OnStopping runs. _instance, set in OnStarting, is read by every configuration and
 * messaging step, so OnStarting must run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;

using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Np6Messaging;

using RequirePluginAttribute = ZaldeVio.Contracts.PosContracts.Np6Integrator.RequirePluginAttribute;


namespace ZaldeVio.Plugin.Np6Integrator
{
	[Export(typeof(INp6IntegratorExtension))]
	[RequirePlugin("SimplifiedStld")]
	public class SimplifiedStldExtension : Np6IntegratorExtensionBase
	{
		[Import]
		internal ILogger Logger { get; set; }

		[Import]
		internal IScheduler Scheduler { get; set; }

		/// <summary>
		/// Takes effect only if set before OnStarting, because the period is read once when the
		/// timer is created.
		/// </summary>
		internal int GetUrlSleepTime { set { _getUrlSleepTime = value; } }

		[Import]
		public IMicrokernel Microkernel { get; set; }

		[Import]
		internal IConfigurationManager ConfigurationManager { get; set; }

		private int _getUrlSleepTime = 5;
		private const string WebResourceName = "WEB0001";
		private const string SectionName = "STLDConsumer";
		private ITimer _timer;
		private INp6IntegratorPlugin _instance;

		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			_instance = instance;
			// Only the first WAY service whose startonload attribute is "true" in any casing
			// counts. Without one, nothing is configured and no timer starts.
			string wayServiceAlias = _instance.GetServices("WAY").FirstOrDefault(c => instance.GetServiceAttributes(c, "startonload", "").Equals("true", StringComparison.InvariantCultureIgnoreCase));

			if (wayServiceAlias == null)
			{
				return;
			}

			MergeConfiguration();

			ConfigureInterval();

			// The first attempt runs after one second, then every _getUrlSleepTime seconds (5 by
			// default).
			_timer = Scheduler.CreateTimer("GetXmlRpcUrl", ConfigureXmlRpcUrl, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(_getUrlSleepTime));
		}

		/// <summary>
		/// A patch that stops the searching of false in the merged configuration.
		/// NOTICE: False configuration values will not be sent to Fortress and therefore will be treated as default value
		/// which should usually be true.
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public string AssumeTrue(string param)
		{
			// Only the exact text "false" survives; null, "", "False" and "0" all become "true".
			if (param == "false")
				return "false";
			return "true";
		}

		/// <summary>
		/// This method maps the configuration and data from different configuration sources in NpSecurity, STLD, StoreDB and POS5 to the new Simplified STLD Plugin
		/// </summary>
		private void MergeConfiguration()
		{
			Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.SimplifiedStld.dll", null, false, null);
			ICommitableConfigurationSectionBuilder configuration = _instance.CreateConfigurationSectionBuilder("SimplifiedStld");

			// The StoreDB/StoreDBSeqNumber element must exist: XPathSelectElement returns null
			// otherwise, and reading Value then throws.
			string storeDbSeqNumber = _instance.StoreDbXml.XPathSelectElement("StoreDB/StoreDBSeqNumber").Value;
			configuration.SetParameter("StoreDBSeqNumber", storeDbSeqNumber);

			configuration.FromStoreProfile("StoreDetails",
				mapper => mapper.MapParameter("StoreId", "StoreId", "0")
						.MapParameter("RfmId", "RfmId", "0")
						.MapParameter("CompanyId", "CompanyId", "0"));

			configuration.FromConfiguration(
				"WAY",
				"STLD",
				mapper => mapper.MapParameter("DaysToKeep", "DaysToKeep", "5"));

			configuration.FromConfiguration(
				"WAY",
				"SimplifiedSTLD",
				mapper =>
				mapper
					.MapParameter("exportCustomerId", "exportCustomerId", "true", AssumeTrue)
					.MapParameter("exportNameOnCard", "exportNameOnCard", "true", AssumeTrue)
					.MapParameter("exportCardNumber", "exportCardNumber", "true", AssumeTrue)
					.MapParameter("exportAuthorizationCode", "exportAuthorizationCode", "true", AssumeTrue)
					.MapParameter("exportPCIHashKey", "exportPCIHashKey", "true", AssumeTrue));
			configuration.Commit();

			// Edits the SimplifiedStld section as read from ConfigurationManager, so it runs after
			// the builder has committed.
			SetDayPartTable();
		}


		private void SetDayPartTable()
		{
			// The daypart table is the first list of the section's first subsection. If the
			// section, subsection or list is absent, nothing is written.
			Section section = ConfigurationManager.ReadSection("SimplifiedStld");
			if (section == null)
			{
				return;
			}
			Section subSection = section.SubSections.FirstOrDefault();
			if (subSection == null)
			{
				return;
			}

			ListSection daypartTable = subSection.ListSubSections.FirstOrDefault();
			if (daypartTable == null)
				return;

			// weekdays[i] pairs with dayList[i] below, Monday at 0 through Sunday at 6. These
			// lowercase names become the WeekDay values.
			string[] weekdays = {
					"monday",
					"tuesday",
					"wednesday",
					"thursday",
					"friday",
					"saturday",
					"sunday"
				};

			// Existing rows are cleared and replaced: without a DayParts element the table is built
			// from BusinessLimits, with it from the DayParts.
			XElement dayPartsXml = _instance.StoreDbXml.Descendants("DayParts").FirstOrDefault();
			if (dayPartsXml == null)
			{
				// If BusinessLimits is missing too, the legacy builder adds no rows, and the
				// section is saved with an empty table.
				daypartTable.Elements.Clear();
				CreateLegacyDaypartTable(daypartTable, weekdays);
				ConfigurationManager.UpdateSection(section);
			}
			else
			{
				daypartTable.Elements.Clear();
				foreach (XElement dayPartXml in dayPartsXml.Elements())
				{
					var name = dayPartXml.GetAttribute("name");
					Section newSection = daypartTable.Add();
					// Relies on Add to create rows that already contain a Name parameter; First
					// throws otherwise. The same holds for WeekDay, Start and End in the rows
					// built below.
					newSection.Parameters.First(item => item.Name == "Name").ValueString = name;

					var weekDayList = newSection.ListSubSections.FirstOrDefault();
					if (weekDayList == null)
					{
						continue;
					}

					string[] dayList = { "DayPartMonday", "DayPartTuesday", "DayPartWednesday",
					"DayPartThursday", "DayPartFriday", "DayPartSaturday", "DayPartSunday" };

					for (int i = 0; i < dayList.Length; i++)
					{
						// Days with no element get no row. For example, <DayPartSaturday
						// start="06:00" end="10:30"/> yields WeekDay "saturday", Start "06:00:00"
						// and End "10:30:00".
						var xElement = dayPartXml.Element(dayList[i]);
						if (xElement != null)
							AddWeekDay(weekDayList, weekdays[i], xElement);
					}
				}
				ConfigurationManager.UpdateSection(section);
			}
		}

		private void CreateLegacyDaypartTable(ListSection dayParts, string[] weekdays)
		{
			XElement businessLimitsXml = _instance.StoreDbXml.Descendants("BusinessLimits").FirstOrDefault();
			if (businessLimitsXml == null)
			{
				return;
			}

			TimeSpan breakfastStartWeekDayAsTimeSpan;
			// A failed parse leaves the out value at TimeSpan.Zero, so a missing or malformed time
			// becomes 00:00:00.
			TimeSpan.TryParse(businessLimitsXml.GetElement("BreakfastStartTimeWeekDay"), out breakfastStartWeekDayAsTimeSpan);
			TimeSpan breakfastStopWeekDayAsTimeSpan;
			TimeSpan.TryParse(businessLimitsXml.GetElement("BreakfastStopTimeWeekDay"), out breakfastStopWeekDayAsTimeSpan);
			TimeSpan breakfastStartWeekEndAsTimeSpan;
			TimeSpan.TryParse(businessLimitsXml.GetElement("BreakfastStartTimeWeekEnd"), out breakfastStartWeekEndAsTimeSpan);
			TimeSpan breakfastStopWeekEndAsTimeSpan;
			TimeSpan.TryParse(businessLimitsXml.GetElement("BreakfastStopTimeWeekEnd"), out breakfastStopWeekEndAsTimeSpan);

			CreateLegacyDaypart("Breakfast", dayParts, weekdays,
				breakfastStartWeekDayAsTimeSpan, breakfastStopWeekDayAsTimeSpan,
				breakfastStartWeekEndAsTimeSpan, breakfastStopWeekEndAsTimeSpan);

			// Lunch begins where breakfast stops and runs to 23:59:59. With weekday breakfast
			// 05:00 to 10:30, weekday lunch is 10:30:00 to 23:59:59.
			TimeSpan lunchStartWeekDayAsTimeSpan = breakfastStopWeekDayAsTimeSpan;
			TimeSpan lunchStartWeekEndAsTimeSpan = breakfastStopWeekEndAsTimeSpan;

			// Stub a 24-hour clock because legacy did not have one
			TimeSpan lunchStopWeekDayAsTimeSpan = new TimeSpan(hours: 23, minutes: 59, seconds: 59);
			TimeSpan lunchStopWeekEndAsTimeSpan = new TimeSpan(hours: 23, minutes: 59, seconds: 59);

			CreateLegacyDaypart("Lunch", dayParts, weekdays,
				lunchStartWeekDayAsTimeSpan, lunchStopWeekDayAsTimeSpan,
				lunchStartWeekEndAsTimeSpan, lunchStopWeekEndAsTimeSpan);
		}

		private static void CreateLegacyDaypart(string name, ListSection dayParts, string[] weekdays,
			TimeSpan weekDayStart, TimeSpan weekDayEnd, TimeSpan weekendStart, TimeSpan weekendEnd)
		{
			Section section = dayParts.Add();

			section.Parameters.First(item => item.Name == "Name").ValueString = name;

			var weekDayList = section.ListSubSections.FirstOrDefault();
			// Without a week-day list the new row keeps only its Name.
			if (weekDayList == null)
			{
				return;
			}

			// Adds seven day rows per daypart. Saturday and sunday take the weekend times, all
			// other days the weekday times, written as e.g. "10:30:00".
			foreach (var weekday in weekdays)
			{
				Section daySection = weekDayList.Add();
				daySection.Parameters.First(item => item.Name == "WeekDay").ValueString = weekday;
				TimeSpan start = weekDayStart;
				TimeSpan end = weekDayEnd;

				if (weekday == "saturday" || weekday == "sunday")
				{
					start = weekendStart;
					end = weekendEnd;
				}
				daySection.Parameters.First(item => item.Name == "Start").ValueString = start.ToString();
				daySection.Parameters.First(item => item.Name == "End").ValueString = end.ToString();
			}
		}

		private static void AddWeekDay(ListSection daypartItems, string weekDay, XElement itemXml)
		{
			Section newSection = daypartItems.Add();
			newSection.Parameters.First(item => item.Name == "WeekDay").ValueString = weekDay;

			TimeSpan ts;
			TimeSpan.TryParse(itemXml.GetAttribute("start"), out ts);
			newSection.Parameters.First(item => item.Name == "Start").ValueString = ts.ToString();

			// TryParse resets ts to TimeSpan.Zero on failure, so a bad end value gives "00:00:00"
			// rather than repeating the start.
			TimeSpan.TryParse(itemXml.GetAttribute("end"), out ts);
			newSection.Parameters.First(item => item.Name == "End").ValueString = ts.ToString();
		}

		public override void OnStopping(INp6IntegratorPlugin instance)
		{
			StopTimer();
		}

		private void StopTimer()
		{
			// The null check makes later calls do nothing, whether they come from OnStopping or
			// after ConfigureXmlRpcUrl has already stopped the timer.
			if (_timer != null)
			{
				_timer.Change(-1, -1);
				_timer.Dispose();
				_timer = null;
			}
		}

		private void ConfigureInterval()
		{
			Section section = ConfigurationManager.ReadSection(SectionName);
			if (section == null)
			{
				return;
			}

			var currentParameters = new List<Parameter>(section.Parameters);
			// The Store.wide STLDConsumer interval is given in seconds. An empty value leaves the
			// section's Interval unchanged.
			var interval = GetXmlRpcRequestInterval();
			if (string.IsNullOrEmpty(interval))
				return;
			// For example, "90" becomes "00:01:30". The text must parse as a double under the
			// current culture.
			currentParameters.Find(x => x.Name == "Interval").ValueString = TimeSpan.FromSeconds(Double.Parse(interval)).ToString();
			ConfigurationManager.UpdateSection(section);

		}

		internal void ConfigureXmlRpcUrl()
		{
			string xmlRpcUrl = GetXmlRpcUrl();
			// A blank reply or a missing section returns without stopping the timer, so the next
			// tick tries again.
			if (string.IsNullOrWhiteSpace(xmlRpcUrl))
			{
				return;
			}
			Section section = ConfigurationManager.ReadSection(SectionName);
			if (section == null)
			{
				return;
			}
			Logger.Write(Logs.XmlRpcUrlReceived, xmlRpcUrl);
			var currentParameters = new List<Parameter>(section.Parameters);
			currentParameters.Find(x => x.Name == "Url").ValueString = xmlRpcUrl;
			ConfigurationManager.UpdateSection(section);
			// Stopped only after the URL has been written, which ends the polling started in
			// OnStarting.
			StopTimer();
		}

		private string GetXmlRpcRequestInterval()
		{
			return _instance.GetConfigurationParam("Store.wide", SectionName, "interval", String.Empty);
		}

		private string GetXmlRpcUrl()
		{
			NpMessage responseMessage;
			try
			{
				// Sends a Default-type message from this plugin's resource to WEB0001, carrying an
				// empty byte array and the ASCII bytes of "GetXmlRpcUrl". The reply's Param,
				// decoded as ASCII, is taken as the URL.
				responseMessage = _instance.Messaging.SendReceive(
					(short)DefaultJsonMessageType.Default,
					_instance.ResourceName,
					WebResourceName,
					Encoding.ASCII.GetBytes(string.Empty),
					Encoding.ASCII.GetBytes("GetXmlRpcUrl"));
			}
			catch (Exception ex)
			{
				// Communication errors only reach the debug log. The empty string makes
				// ConfigureXmlRpcUrl wait for the next tick.
				Logger.WriteDebug(@"GetXmlRpcUrl - Unable to communicate with NP6. Error: {0}".Fmt(ex.Message));
				return String.Empty;
			}

			if (responseMessage == null || responseMessage.Param == null)
			{
				return String.Empty;
			}

			return Encoding.ASCII.GetString(responseMessage.Param);
		}
	}
}
