using System;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Represents the DateTimeExtension class.
	/// </summary>
	public static class DateTimeExtensions {
		/// <summary>
		/// Gets the day of the week flag from a date.
		/// </summary>
		/// <param name="dateTime">The date.</param>
		/// <returns>The day of the week flag from the date.</returns>
		public static DaysOfWeek GetDaysOfWeekFlag(this DateTime dateTime) {
			// Each DayOfWeek value maps to a single DaysOfWeek flag. Any value that is not Sunday
			// through Friday falls through to Saturday.
			switch (dateTime.DayOfWeek) {
				case DayOfWeek.Sunday:
					return DaysOfWeek.Sunday;
				case DayOfWeek.Monday:
					return DaysOfWeek.Monday;
				case DayOfWeek.Tuesday:
					return DaysOfWeek.Tuesday;
				case DayOfWeek.Wednesday:
					return DaysOfWeek.Wednesday;
				case DayOfWeek.Thursday:
					return DaysOfWeek.Thursday;
				case DayOfWeek.Friday:
					return DaysOfWeek.Friday;
				default:
					return DaysOfWeek.Saturday;
			}
		}
	}
}
