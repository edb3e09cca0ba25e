/*
 * Typed accessors over a string-to-string parameter dictionary, each bound to one fixed key. Every
 * getter uses TryGetValue, so a missing key yields null instead of throwing, and the one setter
 * writes through the indexer. Keys are matched exactly as written, so the dictionary's own
 * comparer decides whether case matters.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.TableLocatorRouting.Helpers
{
    public static class ParametersExtension
    {
        /// <summary>
        /// This key starts with an uppercase T while the other keys here are camelCase, so with a
        /// case-sensitive dictionary "tableTagIdDisplay" would not be found.
        /// </summary>
        public static string GetTableTagIdDisplay(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("TableTagIdDisplay", out resultValue);

            return resultValue;
        }

        /// <summary>
        /// The indexer adds the key if absent or overwrites the existing value, so repeated calls
        /// keep only the last tableTagId, which GetTableTagIdDisplay then returns.
        /// </summary>
        public static void SetTableTagIdDisplay(this IDictionary<string, string> self, string tableTagId)
        {
            self["TableTagIdDisplay"] = tableTagId;
        }

        public static string GetTableServiceMode(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("tableServiceMode", out resultValue);

            return resultValue;
        }

        /// <summary>
        /// Values come back as stored, with no parsing, so callers that need a number or date from
        /// orderId, serveTime, businessDay, saleDate or saleTime must convert it and handle null
        /// themselves.
        /// </summary>
        public static string GetOrderId(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("orderId", out resultValue);

            return resultValue;
        }

        public static string GetNickname(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("nickname", out resultValue);

            return resultValue;
        }

        public static string GetServeTime(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("serveTime", out resultValue);

            return resultValue;
        }

        public static string GetBusinessDay(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("businessDay", out resultValue);

            return resultValue;
        }

        public static string GetSaleDate(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("saleDate", out resultValue);

            return resultValue;
        }

        public static string GetSaleTime(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("saleTime", out resultValue);

            return resultValue;
        }

        public static string GetShortCode(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("shortCode", out resultValue);

            return resultValue;
        }

        public static string GetLongCode(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("longCode", out resultValue);

            return resultValue;
        }

        public static string GetOrderSrc(this IDictionary<string, string> self)
        {
            string resultValue;
            self.TryGetValue("orderSrc", out resultValue);

            return resultValue;
        }
    }
}
