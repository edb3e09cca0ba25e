/*
 * Formats the short display text for an order's table and tag from a bracket-token template, and
 * applies a table ID reported for a tag to the orders that are tracking that tag. Formatting trims
 * table and tag to three characters, checks the template, substitutes the values and fits the
 * translated sale type into eight characters.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.TableLocatorRouting.Model;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.TableLocator;

namespace ZaldeVio.Plugin.TableLocatorRouting.Helpers
{
    [Export(typeof(ITableLocatorHelper))]
    public class TableLocatorHelper : ITableLocatorHelper
    {
        public const string DefaultTemplate = "[ORDERTYPE][TAG][-][TABLE]";
        /// <summary>
        /// Matches the only allowed tokens: [ORDERTYPE], [TAG], [TABLE] or a single separator
        /// character in brackets.
        /// </summary>
        private readonly Regex _templateRegex = new Regex(@"\[(ORDERTYPE|TAG|TABLE|[-\/*_|])\]", RegexOptions.Compiled);
        private readonly char[] _separatorChars = { '-', '\\', '/', '*', '_', '|' };

        [Import]
        public II18N I18N { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        public TableLocatorHelper()
        {
            Logger = EmptyLogger.Instance;
        }

        public string FormatTableTagId(OrderModel order, SaleType saleType, string configTemplate)
        {
            // Matches the last zero to three characters of a string, so "12345" becomes "345" and
            // "7" stays "7".
            var regCount = new Regex(@".{0,3}$");
            var eatin = GetI18NSaleType(saleType);

            string tableId = order.TableId;
            string tagId = order.TagId;

            tableId = string.IsNullOrWhiteSpace(tableId) ? "" : regCount.Match(tableId).Groups[0].Value;
            tagId = string.IsNullOrWhiteSpace(tagId) ? "" : regCount.Match(tagId).Groups[0].Value;

            // Rebuilding the template from its distinct valid tokens and comparing the result to
            // the original rejects any stray text, and any repeated token such as "[TAG][TAG]", in
            // favour of DefaultTemplate.
            var badTemplate = _templateRegex.Matches(configTemplate).Cast<Match>().Select(t => t.Value).Distinct();

            // strip out any bad characters from the template

            var template = string.Join(string.Empty, badTemplate);

            // detect if any bad matches occurred - if so revert to default
            configTemplate = (template != configTemplate ? DefaultTemplate : configTemplate);

            var result = configTemplate.Replace("[", "").Replace("]", "").Replace("TAG", tagId).Replace("TABLE", tableId);

            // Strip out any trailing separator characters
            result = result.TrimEnd(_separatorChars);

            // The sale type gets whatever remains of eight characters: table "345", tag "7" and
            // the default template give "ORDERTYPE7-345", 14 characters, so length is 8 - 5 = 3
            // and an untranslated dine-in sale yields "E7-345"; a zero or negative length drops
            // the sale type.
            var length = 8 - (result.Length - "ORDERTYPE".Length);
            var currencySaleType = new String(eatin.Take(length).ToArray());

            result = result.Replace("ORDERTYPE", currencySaleType);

            return result;
        }

        private string GetI18NSaleType(SaleType saleType)
        {
            var eatIn = I18N.GetTranslation("MSG_LANRAREL_ALRIDEX_HME_EAT_IN");
            var takeOut = I18N.GetTranslation("MSG_LANRAREL_ALRIDEX_HME_TAKE_OUT");

            // A translation equal to its own key is treated as absent, which falls back to "E" for
            // dine-in and to "T" for every other sale type.
            return saleType == SaleType.Dinein ? (eatIn == "MSG_LANRAREL_ALRIDEX_HME_EAT_IN" ? "E" : eatIn) : (takeOut == "MSG_LANRAREL_ALRIDEX_HME_TAKE_OUT" ? "T" : takeOut);
        }

        public void SetTableIdAndRefreshOrders(TableLocatorSendTableMessage message)
        {
            if (string.IsNullOrWhiteSpace(message.TableId))
            {
                return;
            }

            // Only orders whose tracking has started and not finished take the new table; each is
            // stored, and a RefreshOrderMessage carrying its key and store area is published.
            var _perProductAndTagIdOrders = ModelRepository.GetOrdersByTagId(message.TagId).Where(t => t.IsTableLocatorTrackStarted && !t.IsTableLocatorTrackFinished).ToList();
            _perProductAndTagIdOrders.ForEach(t =>
            {
                t.TableId = message.TableId;
                ModelRepository.StoreOrderAsync(t);
                MessageHub.PublishAsync(new RefreshOrderMessage { OrderKey = t.OrderKey, StoreArea= t.StoreArea});

                var logMsg = "RefreshOrderMessage sent for Order {0} (Table Locator has found TableId {1} for TagId {2})".Fmt(t.OrderKey, t.TableId, t.TagId);
                Logger.WriteDebug(logMsg);
            });
        }
    }
}
