/*
 * Collapses repeated separators: "a,,b," with "," gives "a,b", and leading and trailing separators
 * are dropped too.
 */
using System;
using System.Linq;

namespace ZaldeVio.Extension.Multichannel.Vallero.Extensions {

	public static class StringExtensions {

		public static string ReplaceConsecutiveDuplicates(this String @string, string value) {
			var arguments = @string.Split(new String[] { value }, StringSplitOptions.RemoveEmptyEntries);
			return String.Join(value, arguments);
		}
	}
}
