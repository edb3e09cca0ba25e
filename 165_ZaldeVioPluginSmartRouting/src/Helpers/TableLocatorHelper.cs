/*
 * Builds an order's short table/tag label from a configured token template and updates tracked
 * orders when the table locator reports a table. The label keeps the last three characters of tag
 * and table and shortens the translated order type so the label fits eight characters when
 * possible.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Text.RegularExpressions;

    using ZaldeVio.Contracts.TalvoNo.Messages;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Contracts.TableLocator;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices.I18N;
    using ZaldeVio.Framework.InternalServices.PubSub;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Plugin.SmartRouting.Dump;
    using ZaldeVio.Plugin.SmartRouting.Model;
    using ZaldeVio.Plugin.SmartRouting.Model.Order;

    [Export(typeof(ITableLocatorHelper))]
    public class TableLocatorHelper : ITableLocatorHelper
    {
        private readonly Regex _templateRegex = new Regex(@"\[(ORDERTYPE|TAG|TABLE|[-\/*_|])\]", RegexOptions.Compiled);
        private readonly char[] _separatorChars = { '-', '\\', '/', '*', '_', '|' };

        [Import]
        public II18N I18N { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// No-op Dumper and Logger until imports arrive; I18N, ModelRepository and MessageHub have
        /// no default.
        /// </summary>
        public TableLocatorHelper()
        {
            Dumper = EmptyDumper.Instance;
            Logger = EmptyLogger.Instance;
        }

        public string FormatTableTagId(OrderModel order, SaleType saleType, string configTemplate)
        {
            Dumper.StartEvent(order.OrderKey, 0, "FormatTableTagId", new { order.TagId, order.TableId, saleType, configTemplate });

            // Matches the last up to three characters of any kind, e.g. "1234" gives "234".
            var lastThreeDigitsRegex = new Regex(@".{0,3}$");

            // Ex: E (means Eat In), T (means Take Out)
            var orderType = GetI18NSaleType(saleType);

            var tableId = order.TableId;
            var tagId = order.TagId;

            tableId = string.IsNullOrWhiteSpace(tableId) ? "" : lastThreeDigitsRegex.Match(tableId).Groups[0].Value;

            // Ex: 666
            tagId = string.IsNullOrWhiteSpace(tagId) ? "" : lastThreeDigitsRegex.Match(tagId).Groups[0].Value;

            // Rebuilds the template from recognised tokens only, without repeats; any difference,
            // e.g. a space in "[TAG] [TABLE]" or a repeated "[-][-]", selects the default
            // template.
            var template = string.Join(string.Empty, _templateRegex.Matches(configTemplate).Cast<Match>().Select(a => a.Value).Distinct());
            template = template != configTemplate ? "[ORDERTYPE][TAG][-][TABLE]" : configTemplate;

            var tableTagId = template.Replace("[", "").Replace("]", "").Replace("TAG", tagId).Replace("TABLE", tableId);
            // Drops separators left dangling by an empty value, e.g. "ORDERTYPE666-" becomes
            // "ORDERTYPE666".
            tableTagId = tableTagId.TrimEnd(_separatorChars);

            // Room for the order type within eight characters: "ORDERTYPE666-12" gives 8 - 6 = 2,
            // so "Eat In" becomes "Ea666-12"; a negative value takes nothing.
            var takeLength = 8 - (tableTagId.Length - "ORDERTYPE".Length);
            var orderTypeFormatted = new string(orderType.Take(takeLength).ToArray());
            tableTagId = tableTagId.Replace("ORDERTYPE", orderTypeFormatted);

            Dumper.EndEvent(order.OrderKey, 0, new { orderType }, $"Formatted TableTagId {tableTagId}, ConfigTemplate used {template}");

            return tableTagId;
        }

        /// <summary>
        /// A translation that comes back equal to its key falls back to "E" or "T"; every sale type
        /// other than EatIn counts as take-out.
        /// </summary>
        private string GetI18NSaleType(SaleType saleType)
        {
            string eatIn = I18N.GetTranslation("MSG_LANRAREL_ALRIDEX_HME_EAT_IN");
            string takeOut = I18N.GetTranslation("MSG_LANRAREL_ALRIDEX_HME_TAKE_OUT");

            if (saleType == SaleType.EatIn)
            {
                return eatIn == "MSG_LANRAREL_ALRIDEX_HME_EAT_IN" ? "E" : eatIn;
            }

            return takeOut == "MSG_LANRAREL_ALRIDEX_HME_TAKE_OUT" ? "T" : takeOut;
        }

        public void SetTableIdAndRefreshOrders(TableLocatorSendTableMessage message)
        {
            if (string.IsNullOrWhiteSpace(message.TableId))
            {
                return;
            }

            // Only orders with the message's TagId whose tracking has started and not finished get
            // the new TableId; ToList snapshots them before they are changed.
            ModelRepository.GetOrdersByTagId(message.TagId).Where(a => a.IsTableLocatorTrackStarted && !a.IsTableLocatorTrackFinished).ToList().ForEach(
                a =>
                {
                    Dumper.StartEvent(a.OrderKey, 0, "SetTableIdAndRefreshOrder", a);

                    a.TableId = message.TableId;
                    ModelRepository.StoreOrderAsync(a);

                    // Each updated order gets its own RefreshOrderMessage carrying its key and
                    // store area.
                    MessageHub.PublishAsync(new RefreshOrderMessage { OrderKey = a.OrderKey, StoreArea = a.StoreArea });

                    string msg = $"RefreshOrderMessage sent for Order {a.OrderKey} (Table Locator has found TableId {a.TableId} for TagId {a.TagId})";
                    Dumper.EndEvent(a.OrderKey, 0, a, msg);
                    Logger.WriteDebug(msg);
                });
        }
    }
}
