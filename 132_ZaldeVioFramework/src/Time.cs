/*
 * Immutable time of day with one-second resolution, validated to the range 0:00:00 to 23:59:59,
 * that serializes as Hour, Minute and Second data members. It parses colon-separated text and
 * orders values by hour, then minute, then second. It converts both ways with TimeSpan, so a Time
 * can be compared directly against a span.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework;

namespace ZaldeVio.Framework
{
	[Serializable]
	[DataContract]
	public struct Time : IEquatable<Time>, IComparable<Time>
	{
		[DataMember(Name = "Hour")]   private readonly byte _hour;
		[DataMember(Name = "Minute")] private readonly byte _minute;
		[DataMember(Name = "Second")] private readonly byte _second;

		public Time(byte hour, byte minute, byte second = 0)
		{
			// Bytes cannot be negative, so only the upper bounds need checking.
			if (hour > 23) throw new ArgumentOutOfRangeException("hour", hour, "hour cannot be greater than 23");
			if (minute > 59) throw new ArgumentOutOfRangeException("minute", minute, "minute cannot be greater than 59");
			if (second > 59) throw new ArgumentOutOfRangeException("second", second, "second cannot be greater than 59");

			_hour   = hour;
			_minute = minute;
			_second = second;
		}

		public byte Hour   => _hour;
		public byte Minute => _minute;
		public byte Second => _second;

		public static Time Parse(string time)
		{
			byte hour = 0;
			byte min = 0;
			byte sec = 0;

			// Missing trailing parts default to zero and parts after the third are ignored, so "7"
			// gives hour 7 and "7:5" gives 7:05:00. Empty or non-numeric parts make byte.Parse
			// throw, and values from 24 to 255 pass parsing but fail the range check.
			string[] parts = time.Split(new[] { ':' });
			if (parts.Length > 0)
				hour = byte.Parse(parts[0]);
			if (parts.Length > 1)
				min = byte.Parse(parts[1]);
			if (parts.Length > 2)
				sec = byte.Parse(parts[2]);

			return new Time(hour, min, sec);
		}

		public override string ToString() => "{0:00}:{1:00}:{2:00}".Fmt(_hour, _minute, _second);

		public bool Equals(Time other) => _hour == other._hour && _minute == other._minute && _second == other._second;

		public override bool Equals(object obj) {
			// The exact type check means a boxed TimeSpan never equals a Time, even though the
			// operators below accept mixed operands.
			if (obj == null || obj.GetType() != GetType()) return false;
			return Equals((Time)obj);
		}

		public override int GetHashCode()
		{
			unchecked {
				// Example: 1:02:03 gives (1*397)^2 = 399, then (399*397)^3 = 158403^3 = 158400.
				int result = _hour;
				result = (result * 397) ^ _minute;
				result = (result * 397) ^ _second;
				return result;
			}
		}

		public int CompareTo(Time other)
		{
			int hourResult = _hour.CompareTo(other._hour);
			if (hourResult != 0) return hourResult;

			int minuteResult = _minute.CompareTo(other._minute);
			return minuteResult == 0
					   ? _second.CompareTo(other._second)
					   : minuteResult;
		}

		public static implicit operator TimeSpan(Time time) => new TimeSpan(time.Hour, time.Minute, time.Second);
		/// <summary>
		/// Only the Hours, Minutes and Seconds components are kept, so days and fractions are
		/// dropped: 1 day, 2 hours and 30.5 minutes becomes 2:30:30.
		/// </summary>
		public static implicit operator Time(TimeSpan timespan) => new Time((byte)timespan.Hours, (byte)timespan.Minutes, (byte)timespan.Seconds);

		/// <summary>
		/// The static Equals here is object.Equals, which boxes both values and reaches the
		/// override above. The mixed operators first reduce the TimeSpan through the conversion, so
		/// spans a whole day apart compare equal to the same Time.
		/// </summary>
		public static bool operator ==(Time left, Time right) => Equals(left, right);
		public static bool operator ==(TimeSpan left, Time right) => Equals((Time)left, right);
		public static bool operator ==(Time left, TimeSpan right) => Equals(left, (Time)right);
		public static bool operator !=(Time left, Time right) => ! Equals(left, right);
		public static bool operator !=(TimeSpan left, Time right) => ! Equals((Time)left, right);
		public static bool operator !=(Time left, TimeSpan right) => ! Equals(left, (Time)right);
		public static bool operator >(Time left, Time right) => left.CompareTo(right) > 0;
		public static bool operator >(TimeSpan left, Time right) => ((Time)left).CompareTo(right) > 0;
		public static bool operator >(Time left, TimeSpan right) => left.CompareTo((Time)right) > 0;
		public static bool operator >=(Time left, Time right) => left.CompareTo(right) >= 0;
		public static bool operator >=(TimeSpan left, Time right) => ((Time)left).CompareTo(right) >= 0;
		public static bool operator >=(Time left, TimeSpan right) => left.CompareTo((Time)right) >= 0;
		public static bool operator <(Time left, Time right) => left.CompareTo(right) < 0;
		public static bool operator <(TimeSpan left, Time right) => ((Time)left).CompareTo(right) < 0;
		public static bool operator <(Time left, TimeSpan right) => left.CompareTo((Time)right) < 0;
		public static bool operator <=(Time left, Time right) => left.CompareTo(right) <= 0;
		public static bool operator <=(TimeSpan left, Time right) => ((Time)left).CompareTo(right) <= 0;
		public static bool operator <=(Time left, TimeSpan right) => left.CompareTo((Time)right) <= 0;
	}
}
