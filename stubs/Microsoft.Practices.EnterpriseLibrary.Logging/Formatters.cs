// Stand-in for Enterprise Library 5 Logging: the text formatter. Template tokens: {message},
// {timestamp} / {timestamp(format)}, {win32ThreadId}, {severity}, {keyvalue(name)} (ExtendedProperties).
using System;
using System.Globalization;
using System.Text;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
	public interface ILogFormatter
	{
		string Format(LogEntry log);
	}

	public class TextFormatter : ILogFormatter
	{
		public TextFormatter(string template)
		{
			Template = template ?? "{message}";
		}

		public string Template { get; private set; }

		public string Format(LogEntry log)
		{
			var result = new StringBuilder();
			int position = 0;
			while (position < Template.Length)
			{
				int open = Template.IndexOf('{', position);
				int close = open < 0 ? -1 : Template.IndexOf('}', open);
				if (open < 0 || close < 0)
				{
					result.Append(Template, position, Template.Length - position);
					break;
				}

				result.Append(Template, position, open - position);
				string token = Template.Substring(open + 1, close - open - 1);
				string value;
				if (TryFormatToken(token, log, out value))
				{
					result.Append(value);
				}
				else
				{
					result.Append(Template, open, close - open + 1);
				}

				position = close + 1;
			}

			return result.ToString();
		}

		private static bool TryFormatToken(string token, LogEntry log, out string value)
		{
			string name = token;
			string argument = null;
			int paren = token.IndexOf('(');
			if (paren > 0 && token.EndsWith(")", StringComparison.Ordinal))
			{
				name = token.Substring(0, paren);
				argument = token.Substring(paren + 1, token.Length - paren - 2);
			}

			switch (name)
			{
				case "message":
					value = log.Message;
					return true;
				case "timestamp":
					value = argument == null
						? log.TimeStamp.ToString(CultureInfo.CurrentCulture)
						: log.TimeStamp.ToString(argument, CultureInfo.InvariantCulture);
					return true;
				case "win32ThreadId":
					value = log.Win32ThreadId;
					return true;
				case "severity":
					value = log.Severity.ToString();
					return true;
				case "keyvalue":
					object item;
					value = argument != null && log.ExtendedProperties != null && log.ExtendedProperties.TryGetValue(argument, out item) && item != null
						? Convert.ToString(item, CultureInfo.InvariantCulture)
						: string.Empty;
					return true;
				default:
					value = null;
					return false;
			}
		}
	}
}
