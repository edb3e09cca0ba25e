using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.SmartRouting.Model.Order
{
    /// <summary>
    /// One grilled item in an order, with its cook-time parts and routing target.
    /// </summary>
    public class Protein
    {
        public int Code { get; set; }

        public string FullSubOrderKey { get; set; }

        public int SubOrderId { get; set; }

        public int LanrarelItemIndex { get; set; }

        public bool HasStarted { get; set; }

        public bool WasUnblocked { get; set; }

        public bool HasHighestCookTime { get; private set; }

        public int UnblockTime { get; set; }

        public string MonitorSide { get; set; }

        public int BaseCookTime { get; set; }

        public int ProteinCookTime { get; set; }

        public int ProteinCookTimeAdjustment { get; set; }

        public string Segment { get; set; }

        /// <summary>
        /// Indicate if the Protein is completed
        /// </summary>
        public bool Served { get; set; }

        /// <summary>
        /// Platen to be routed
        /// </summary>
        public int PlatenKey { get; set; }

        /// <summary>
        /// Cook time configuration for the <see cref="Protein"/>
        /// </summary>
        [IgnoreDataMember]
        public int CookTime => BaseCookTime + ProteinCookTime + ProteinCookTimeAdjustment;

        /// <summary>
        /// OrderKey is extracted from FullSubOrderKey
        /// </summary>
        [IgnoreDataMember]
        public string OrderKey
        {
            // Returns an empty string when FullSubOrderKey is null, so callers never get null.
            get
            {
                return FullSubOrderKey == null ? string.Empty : FullSubOrderKey.Split('_').FirstOrDefault() ?? string.Empty;
            }
        }
        /// <summary>
        /// Type of Protein
        /// </summary>
        public string ProteinType { get; set; }

        /// <summary>
        /// Ingredients of the protein. Not currently used
        /// </summary>
        public List<int> Ingredients { get; set; }

        /// <summary>
        /// LanrarelDressGroup of the protein
        /// </summary>
        public LanrarelDressGroup LanrarelDressGroup { get; set; }

        public Protein()
        {
            Ingredients = new List<int>();
        }

        /// <summary>
        /// Given the longest cook time in the group, marks whether this item is the longest and how
        /// long to hold it back so all finish together: highest 300 with CookTime 240 gives
        /// UnblockTime 60 and HasHighestCookTime false.
        /// </summary>
        public void UpdateOnHighestTimeChange(int highestTime)
        {
            HasHighestCookTime = highestTime <= CookTime;
            UnblockTime = highestTime - CookTime;
        }
    }
}
