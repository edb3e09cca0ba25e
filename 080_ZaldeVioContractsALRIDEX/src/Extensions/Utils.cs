/*
 * Extension that reads text as a boolean: null, whitespace or any of "false", "f" or "0" in any
 * letter case give false, and anything else gives true.
 */
using System;
using System.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Extensions
{
    public static class Utils
    {
        private static readonly string[] FalseValues = { "false", "f", "0" };

        public static bool ToAlridexBoolean(this string stringValue)
        {
            // No trimming is done, so " 0" returns true.
            return !string.IsNullOrWhiteSpace(stringValue) && FalseValues.All(value => !string.Equals(stringValue, value, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
