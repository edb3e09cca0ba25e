/*
 * Resolves the keys in a DraviDexCommandMessage, each of the form orderKey_subOrderId, to an order
 * from the model repository and to its protein items. TryGetOrderModel looks up the order by the
 * part before the underscore, and TryGetProteinId and TryGetProteinIds then pick items from that
 * order by sub-order id. Each method logs at debug level and returns false rather than throwing
 * when a key is malformed or the data is missing.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    [Export(typeof(ILanrarelCommandsHelper))]
    public class LanrarelCommandsHelper : ILanrarelCommandsHelper
    {
        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        public LanrarelCommandsHelper()
        {
            // Used until the container imports a logger, so logging calls work on an instance
            // built without composition.
            Logger = EmptyLogger.Instance;
        }

        public bool TryGetProteinId(DraviDexCommandMessage message, OrderModel orderModel, out Protein protein)
        {
            protein = new Protein();
            // Expects at least two underscore-separated parts; only TryGetOrderModel checks for
            // exactly two. E.g. K1_3 looks up the item with SubOrderId 3.
            var splitted = message.ScheduledOrderkey.Split('_');

            int proteinId;
            if (!int.TryParse(splitted[1], out proteinId))
            {
                Logger.WriteDebug("Protein id needs to be integer. Got {0}".Fmt(splitted[1]));
                return false;
            }

            protein = orderModel.ProteinList.FirstOrDefault(a => a.SubOrderId == proteinId);
            return protein != null;
        }

        public bool TryGetProteinIds(DraviDexCommandMessage message, OrderModel order, out List<Protein> proteins)
        {
            proteins = new List<Protein>();
            var splitKeys = from proteinKey in message.ProteinKeys
                            select proteinKey.Split('_');

            int proteinId;
            List<int> orderSpecificSubOrderIdsFromMessage = new List<int>();
            // All stops at the first malformed key. Keys of other orders are checked for format
            // but otherwise ignored, e.g. order K1 with keys K1_1, K2_5 and K1_3 keeps sub-order
            // ids 1 and 3.
            if (!splitKeys.All(key =>
            {
                if (key.Length != 2)
                {
                    Logger.WriteDebug("Protein id '{0}' is not in the correct format.".Fmt(key[0]));
                    return false;
                }

                if (!int.TryParse(key[1], out proteinId))
                {
                    Logger.WriteDebug("Protein id needs to be integer. Got {0}".Fmt(key[1]));
                    return false;
                }

                if (key[0] == order.OrderKey)
                {
                    orderSpecificSubOrderIdsFromMessage.Add(proteinId);
                }

                return true;
            }))
            {
                Logger.WriteDebug("The protein keys of the DraviDexCommandMessage were not in the valid format.");
                return false;
            }

            proteins = order.ProteinList
                .Where(protein => orderSpecificSubOrderIdsFromMessage.Any(subOrderId => subOrderId == protein.SubOrderId))
                .ToList();

            // Also false when every key was valid but none matched an item of this order.
            return !proteins.IsNullOrEmpty();
        }

        public bool TryGetOrderModel(DraviDexCommandMessage message, out OrderModel orderModel)
        {
            // On a format failure the caller gets a new empty model; when the repository has no
            // such order it gets null.
            orderModel = new OrderModel();
            var splitData = message.ScheduledOrderkey.Split('_');
            if (splitData.Length != 2)
            {
                Logger.WriteDebug("Invalid protein id format. Expected orderkey_proteinid found {0}".Fmt(message.ScheduledOrderkey));
                return false;
            }

            orderModel = ModelRepository.GetOrder(splitData[0]);
            if (orderModel == null)
            {
                Logger.WriteDebug("Order with key {0} does not exist".Fmt(splitData[0]));
                return false;
            }

            return true;
        }
    }
}
