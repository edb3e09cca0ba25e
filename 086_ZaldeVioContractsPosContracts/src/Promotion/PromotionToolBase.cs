/*
 * Base class for promotion stores that implement IPromotionTool on top of ServiceBase. Each
 * subclass must supply storing, loading by id, queries by redemption mode or barcode, file import,
 * and the exclusive and every-day id lists. The kind-based lookup, database reload, active-mode
 * query and barcode list throw NotImplementedException unless a subclass overrides them.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Promotion{
	public abstract class PromotionToolBase : ServiceBase, IPromotionTool
    {
        public abstract void Store(XElement promotionXml);

        public abstract string LoadPromotionById(string id);

        public virtual string LoadPromotionByIdAndKind(string id, PromotionKind kind)
        {
            throw new System.NotImplementedException();
        }

        public abstract string GetPromotionsByRedemptionMode(RedemptionMode mode);

        /// <summary>
        /// Default parameter values come from the type the caller uses, so an override's own
        /// defaults apply only when it is called through the subclass type.
        /// </summary>
        public abstract void ImportPromotionsFromFile(string filePath = null, bool forceOverride = false);

        public abstract string GetPromotionByBarcode(string barcode);

        public virtual void ReloadPromotionDb()
        {
            throw new System.NotImplementedException();
        }

        public virtual string GetPromotionsActiveMode()
        {
            throw new System.NotImplementedException();
        }

        public virtual IEnumerable<string> GetBarcodePromotions()
        {
            throw new System.NotImplementedException();
        }

        public abstract IEnumerable<long> GetExclusivePromotionsIds();

        public abstract IEnumerable<long> GetEveryDayPromotionsIds();

	}
}
