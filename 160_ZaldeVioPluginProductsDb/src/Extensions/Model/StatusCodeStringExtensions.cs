/*
 * Maps a status code string to a ProductDbStatusCode, ignoring case, and returns null for a null
 * or unrecognised string.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
    static class StatusCodeStringExtensions
    {
        private static readonly StringComparer IgnoreCase = StringComparer.InvariantCultureIgnoreCase;

        private static readonly Dictionary<string, ProductDbStatusCode> StatusCodeLookup = new Dictionary<string, ProductDbStatusCode>(IgnoreCase)
        {
            ["ACTIVE"] = ProductDbStatusCode.Active,
            ["INACTIVE"] = ProductDbStatusCode.Inactive,
            ["REPLACED"] = ProductDbStatusCode.Replaced,
            ["VALIDITY_NUMBER"] = ProductDbStatusCode.ValidityNumber,
            ["UNDEFINED_VALIDITY"] = ProductDbStatusCode.UndefinedValidity,
        };

        /// <summary>
        /// The null check runs first because a Dictionary rejects a null key in TryGetValue. For
        /// example, "active" yields Active, while "" or "ARCHIVED" yields null.
        /// </summary>
        public static ProductDbStatusCode? ToNullableStatusCode(this string @string) =>
            @string != default && StatusCodeLookup.TryGetValue(@string, out ProductDbStatusCode value) ? value : (ProductDbStatusCode?)null;
    }
}
