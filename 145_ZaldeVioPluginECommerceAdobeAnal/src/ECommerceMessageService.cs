/*
 * Keeps an in-memory record for each ClientId of the last non-blank screen name, category,
 * subcategory and type, and fills those fields on every incoming message from that record.
 * UpdatePersistedMessageData first merges the message's non-blank values into the client's record
 * and then copies the record's values back onto the message. ValidateMessage only checks Topic and
 * must be called separately.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Helpers;
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Message;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics
{
    public class ECommerceMessageService
    {
        CustomMetricsService CustomMetricsService;

        public List<PersistedMessageData> PersistedMessagesData = new List<PersistedMessageData>();

        public ECommerceMessageService(CustomMetricsService customMetricsService)
        {
            CustomMetricsService = customMetricsService;
        }

        /// <summary>
        /// Non-blank values overwrite the stored ones and blank values keep them; for example,
        /// after a message with ScreenName "Home" and a later one with a blank ScreenName, the
        /// record still holds "Home".
        /// </summary>
        List<PersistedMessageData> SetPersistedMessageData(string clientId, string screenName, string screenCategory, string screenSubcategory, string screenType)
        {
            var persistedMessageData = PersistedMessagesData.FirstOrDefault(ar => ar.ClientId.Equals(clientId));
            persistedMessageData = persistedMessageData ?? new PersistedMessageData(clientId);

            persistedMessageData.ScreenName = !string.IsNullOrWhiteSpace(screenName) ? screenName : persistedMessageData.ScreenName;
            persistedMessageData.ScreenCategory = !string.IsNullOrWhiteSpace(screenCategory) ? screenCategory : persistedMessageData.ScreenCategory;
            persistedMessageData.ScreenSubcategory = !string.IsNullOrWhiteSpace(screenSubcategory) ? screenSubcategory : persistedMessageData.ScreenSubcategory;
            persistedMessageData.ScreenType = !string.IsNullOrWhiteSpace(screenType) ? screenType : persistedMessageData.ScreenType;

            // An existing record was changed in place above, so only a new client's record needs
            // to be added.
            if (!PersistedMessagesData.Any(ar => ar.ClientId.Equals(clientId)))
            {
                PersistedMessagesData.Add(persistedMessageData);
            }

            return PersistedMessagesData;
        }

        PersistedMessageData GetPersistedMessageData(string clientId)
        {
            // Falls back to a new, unlisted record for a client with none; after
            // SetPersistedMessageData has run, the client always has a listed record.
            return PersistedMessagesData.FirstOrDefault(ar => ar.ClientId.Equals(clientId))
                ?? new PersistedMessageData(clientId);
        }

        public ECommerceMessage UpdatePersistedMessageData(ECommerceMessage message)
        {
            // The list returned is the same list that is stored, so this assignment keeps the same
            // instance.
            PersistedMessagesData = SetPersistedMessageData(message.ClientId, message.ScreenName, message.ScreenCategory, message.ScreenSubcategory, message.ScreenType);
            var persistedMessageData = GetPersistedMessageData(message.ClientId);

            // Copying back sets all four fields, so fields still blank in the record stay as the
            // record holds them.
            message.ScreenName = persistedMessageData.ScreenName;
            message.ScreenCategory = persistedMessageData.ScreenCategory;
            message.ScreenSubcategory = persistedMessageData.ScreenSubcategory;
            message.ScreenType = persistedMessageData.ScreenType;

            return message;
        }

        /// <summary>
        /// Only a non-blank Topic is required; no other field is checked.
        /// </summary>
        public bool ValidateMessage(ECommerceMessage message)
        {
            return !string.IsNullOrWhiteSpace(message.Topic);
        }
    }
}
