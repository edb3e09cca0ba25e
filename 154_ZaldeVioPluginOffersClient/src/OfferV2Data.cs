/*
 * Holds one offer decoded from a signed, ';'-separated code, and parses such codes. Parse expects
 * eight fields (promotion, offer and customer ids, nickname, expiration, valid start, valid end
 * and a hex signature), fills a new instance field by field, and stops at the first field that
 * fails with the matching ParseResult. The signature is then verified through Crypto, against the
 * embedded public key, over the text before the last ';'. DbKey names the storage entry per
 * customer and offer. The DataMember attributes set the serialized names; PromotionXml carries
 * none, so data contract serialization leaves it out.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.ComponentModel.Composition;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Globalization;

namespace ZaldeVio.Plugin.OffersClient
{
    /// <summary>
    /// Represents the data contained on an OfferV2Data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OfferV2Data : ICloneable
    {

        /// <summary>
        /// The different parse possible results.
        /// </summary>
        public enum ParseResult
        {
            /// <summary>
            /// Successful parse.
            /// </summary>
            Success,

            /// <summary>
            /// Bad promotion id.
            /// </summary>
            BadPromotionId,

            /// <summary>
            /// Bad offer id.
            /// </summary>
            BadOfferId,

            /// <summary>
            /// Bad customer id.
            /// </summary>
            BadCustomerId,

            /// <summary>
            /// The expiration date is not correct.
            /// </summary>
            BadExpiration,

            /// <summary>
            /// Valid start date is not correct.
            /// </summary>
            BadValidStart,

            /// <summary>
            /// Valid end date is not correct.
            /// </summary>
            BadValidEnd,

            /// <summary>
            /// The signature string could not be read.
            /// </summary>
            BadSignature,

            /// <summary>
            /// The ';'s are not present where needed.
            /// </summary>
            BadFormatSeparators = 100
        }

        /// <summary>
        /// Represents a current transaction state.
        /// </summary>
        public enum TransactionState
        {
            /// <summary>
            /// Uninitiated transaction state. 
            /// </summary>
            Uninitiated = 0,

            /// <summary>
            /// Requested transaction state.
            /// </summary>
            Requested = 1,

            /// <summary>
            /// Selected transaction state.
            /// </summary>
            Selected = 2,

            /// <summary>
            /// Redeemed transaction state.
            /// </summary>
            Redeemed = 3,

            /// <summary>
            /// Completed transaction state.
            /// </summary>
            Completed = 4
        }

        /// <summary>
        /// The character indicating where the data ends.
        /// </summary>
        const char FieldSeparator = ';';
        
        /// <summary>
        /// The expected date format of the string to parse.
        /// </summary>
        const string dataFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// Gets or sets the id of the promotion for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "promotionId")]
        public int PromotionId { get; set; }

        /// <summary>
        /// Gets or sets the id of the offer for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// Gets or sets the id of the customer for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "customerId")]
        public int CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the nickname of the customer for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "customerNickname")]
        public string CustomerNickname { get; set; }

        /// <summary>
        /// Gets or sets the expiration date for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "expiration")]
        public DateTime Expiration { get; set; }

        /// <summary>
        /// Gets or sets the valid start date for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "validStart")]
        public DateTime ValidStart { get; set; }

        /// <summary>
        /// Gets or sets the valid end date for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "validEnd")]
        public DateTime ValidEnd { get; set; }

        /// <summary>
        /// Gets or sets the persistence timestamp for this OfferV2Data.
        /// </summary>
        [DataMember(Name = "PersistenceTimestamp")]
        public DateTime PersistenceTimestamp { get; set; }
        
        /// <summary>
        /// Gets or sets the current transaction state for this offer.
        /// </summary>
        [DataMember(Name = "CurrentTransactionState")]
        public TransactionState CurrentTransactionState { get; set; }
        
        /// <summary>
        /// Gets the db key using the customer and offer id.
        /// </summary>
        public string DbKey
        {
            get
            {
                // The key is computed on each read, so changing CustomerId or OfferId changes it.
                return GetDbKey(this.CustomerId, this.OfferId);
            }
        }

        /// <summary>
        /// Gets the db key using the customer and offer id.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="offerId">The offer id.</param>
        public static string GetDbKey(int customerId, int offerId)
        {
            // Customer 42 and offer 7 give "OfferV2Data/42/7", with the ids formatted in the
            // current UI culture.
            return "OfferV2Data/"
                + customerId.ToString(CultureInfo.CurrentUICulture)
                + "/"
                + offerId.ToString(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Gets or sets the promotion Xml for this OfferV2Data.
        /// </summary>
        public string PromotionXml { get; set; }

        /// <summary>
        /// Parse a given string into an OfferV2Data.
        /// </summary>
        /// <param name="code">The code to parse.</param>
        /// <param name="ret">The OfferV2Data to return.</param>
        /// <returns>The appropriate parse result.</returns>
        public static ParseResult Parse(string code, out OfferV2Data ret)
        {
            // ret stays null on every failure path and is assigned only once all fields and the
            // signature pass.
            ret = null;
            OfferV2Data toReturn = new OfferV2Data();

            // Check string format
            string[] tokens = code.Split(FieldSeparator);
            // Any ';' inside the nickname adds a token, so such a code fails here. A null code
            // throws in Split instead.
            if (tokens.Length != 8)
            {
                // BadFormatSeparators is 100, set apart from the field results, which are numbered
                // 0 to 7 in field order.
                return ParseResult.BadFormatSeparators;
            }

            // Try parse promotion id
            int temp;
            // int.TryParse rejects non-numeric text and values outside Int32 range, so an
            // oversized id returns that id's own Bad result.
            if (!int.TryParse(tokens[0], out temp))
            {
                return ParseResult.BadPromotionId;
            }
            toReturn.PromotionId = temp;

            // Try parse offer id
            if (!int.TryParse(tokens[1], out temp))
            {
                return ParseResult.BadOfferId;
            }
            toReturn.OfferId = temp;

            // Try parse customer id
            if (!int.TryParse(tokens[2], out temp))
            {
                return ParseResult.BadCustomerId;
            }
            toReturn.CustomerId = temp;
            
            // Parse Customer Nickname
            if (tokens[3].Length > 40)
            {
                // Nicknames longer than 40 characters are cut to the first 40, but the signature
                // is still checked over the full original code.
                toReturn.CustomerNickname = tokens[3].Remove(40);
            }
            else
            {
                toReturn.CustomerNickname = tokens[3];
            }

            // Try parse expiration
            DateTime tempDateTime;
            // The three dates are checked in field order, so a bad expiration is reported even
            // when the later dates are also bad.
            if (!TryParseDateTime(tokens[4], out tempDateTime))
            {
                return ParseResult.BadExpiration;
            }
            toReturn.Expiration = tempDateTime;

            // Try parse valid start
            if (!TryParseDateTime(tokens[5], out tempDateTime))
            {
                return ParseResult.BadValidStart;
            }
            toReturn.ValidStart = tempDateTime;

            // Try parse valid end
            if (!TryParseDateTime(tokens[6], out tempDateTime))
            {
                return ParseResult.BadValidEnd;
            }
            toReturn.ValidEnd = tempDateTime;

            // The signature is checked last, so RSA verification runs only for codes whose fields
            // all parse. The signature is tokens[7], and the signed data is everything before it.
            if (!SignatureMatches(code, tokens[7]))
            {
                return ParseResult.BadSignature;
            }

            ret = toReturn;
            return ParseResult.Success;
        }
        
        /// <summary>
        /// Verifies the signature.
        /// </summary>
        /// <param name="code">The complete string to verify.</param>
        /// <param name="signature">The signature to verify it with.</param>
        /// <returns>True if the signature is valid, False otherwise.</returns>
        private static bool SignatureMatches(string code, string signature)
        {
            // Cut data up to, but not including, the separator before the signature
            string data = code.Remove(code.LastIndexOf(FieldSeparator));

            // Make sure signature is only hex string
            if (signature.Length != 1024 / 8)
            {
                // 1024 / 8 is 128 hex characters, which decode to 64 bytes, the 512-bit size named
                // by Crypto's length constant.
                return false;
            }
            // The hex check keeps StringHexaToByteArray from throwing on a non-hex character, so
            // bad input yields false instead of an exception.
            if (!AreOnlyHexIn(signature))
            {
                return false;
            }
            // Verification ASCII-encodes the data, hashes it with MD5 and checks that hash against
            // the signature under the embedded public key.
            return Crypto.VerifySignedHash(data, signature, publicKey);
        }

        /// <summary>
        /// Verifies if a string as only hex chars in it.
        /// </summary>
        /// <param name="data">The string to verify.</param>
        /// <returns>True if only hex chars are present, False otherwise.</returns>
        private static bool AreOnlyHexIn(string data)
        {
            // \A and \Z anchor the whole string, and + needs at least one hex digit, so an empty
            // string fails; letters of either case pass.
            return Regex.IsMatch(data, "\\A\\b[0-9a-fA-F]+\\b\\Z");
        }
        
        /// <summary>
        /// The public key to verify codes with.
        /// </summary>
        const string publicKey = "0602000000A40000525341310002000001000100C77F0F60AD587F6039C14677392ACF1DE57FF0D6390B5DF96A2A0C77FCD0614F46B472B8C1662CF644C0398E04958B1033EDCD34BE5CF0D588D1FCB8E0B9C6A5";

        /// <summary>
        /// Gets a string representation of this OfferV2Data.
        /// </summary>
        /// <returns>The OfferV2Data in string form.</returns>
        public override string ToString()
        {
            // Joins the seven data fields in Parse order, each followed by ';', so the text before
            // the final ';' has the same layout as the signed part of a code. No signature is
            // included.
            return PromotionId.ToString() + FieldSeparator
                 + OfferId.ToString() + FieldSeparator
                 + CustomerId.ToString() + FieldSeparator
                 + CustomerNickname + FieldSeparator
                 + StringFromDateTime(Expiration).ToString(CultureInfo.CurrentCulture) + FieldSeparator
                 + StringFromDateTime(ValidStart).ToString(CultureInfo.CurrentCulture) + FieldSeparator
                 + StringFromDateTime(ValidEnd).ToString(CultureInfo.CurrentCulture) + FieldSeparator;
        }

        /// <summary>
        /// Clones this OfferV2Data.
        /// </summary>
        /// <returns>An object of the same value as the one on this OfferV2Data.</returns>
        public object Clone()
        {
            // Copies the seven values Parse fills. Ints, DateTimes and strings are immutable, so
            // later changes to the copy never reach this instance.
            OfferV2Data toReturn = new OfferV2Data();

            toReturn.PromotionId = this.PromotionId;
            toReturn.OfferId = this.OfferId;
            toReturn.CustomerId = this.CustomerId;
            toReturn.CustomerNickname = this.CustomerNickname;
            toReturn.Expiration = this.Expiration;
            toReturn.ValidStart = this.ValidStart;
            toReturn.ValidEnd = this.ValidEnd;
            
            return toReturn;
        }
        
        /// <summary>
        /// Tries to parse a string into a DateTime.
        /// </summary>
        /// <param name="dataIn">The string to parse.</param>
        /// <param name="ret">The parsed DateTime, if applicable.</param>
        /// <returns>True if successful parse, False otherwise.</returns>
        public static bool TryParseDateTime(string dataIn, out DateTime ret)
        {
            // Requires the yyyyMMddHHmmss pattern with a 24-hour clock and no surrounding spaces.
            // The culture is fixed, so the result does not depend on machine settings, and the
            // returned Kind is Unspecified.
            return DateTime.TryParseExact(dataIn, dataFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out ret);
        }

        /// <summary>
        /// Gets a string representation of a DateTime.
        /// </summary>
        /// <param name="dataIn">The DateTime to have in its string representation.</param>
        /// <returns>A string representation of a DateTime.</returns>
        public static string StringFromDateTime(DateTime dataIn)
        {
            // Writes the same pattern TryParseDateTime reads, so seconds survive a round trip and
            // milliseconds are dropped.
            return dataIn.ToString(dataFormat);
        }
    }
}
