/*
 * String helpers for whitespace-insensitive comparison that treat space, newline, tab and carriage
 * return as whitespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TestHarness.XML {
  public static class ExtensionMethods {
    private static char[] whitespaceChars = new char[] { ' ', '\n', '\t', '\r' };


    public static string ToNormalForm(this string text) {
      // Each run becomes one space before trimming, e.g. "a \n\t b " gives "a b".
      return Regex.Replace(text, string.Format("[{0}]{{1,}}", string.Join("", whitespaceChars)), " ").Trim();
    }

    public static string Strip(this string text) {
      return text.Trim(whitespaceChars);
    }


    public static List<T> GetList<T>(this T t) {
      return new List<T>();
    }


  }
}
