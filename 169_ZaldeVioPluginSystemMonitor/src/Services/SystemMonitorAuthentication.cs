/*
 * Checks a password against a three-character code built from today's local date and throws
 * ArgumentException when the length or the code does not match.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    using System.ComponentModel.Composition;
    using System;
    using System.Globalization;
    using global::ZaldeVio.Framework;

    [Export(typeof(global::ZaldeVio.Contracts.SystemMonitor.Model.Services.IAuthentication))]
    public class SystemMonitorAuthentication : global::ZaldeVio.Contracts.SystemMonitor.Model.Services.IAuthentication
    {
        public void ValidatePassword(string password)
        {
            // A null password throws NullReferenceException here rather than ArgumentException.
            if (password.Length != 3)
            {
                throw new ArgumentException("Invalid password length, should be 3", "password");
            }

            var year = DateTime.Today.Year.ToString(CultureInfo.InvariantCulture);
            var month = DateTime.Today.Month.ToString(CultureInfo.InvariantCulture);
            var day = DateTime.Today.Day.ToString(CultureInfo.InvariantCulture);


            // The code is the last digit of the year, month and day in that order, so month 12 and
            // day 7 contribute "2" and "7".
            var toValidate = @"{0}{1}{2}".Fmt(
                year.Substring(year.Length - 1, 1),
                month.Substring(month.Length - 1, 1),
                day.Substring(day.Length - 1, 1));

            if (toValidate != password)
            {
                throw new ArgumentException("Invalid password", "password");
            }
        }
    }
}
