using System.Collections.Generic;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    /// <summary>
    /// Item settings with two grill image lookups, one for voided items and one for all other
    /// items.
    /// </summary>
    public class CellOrderItem
    {
        private readonly Dictionary<string, string> _grillImages;
        private readonly Dictionary<string, string> _grillVoidImages;

        public CellOrderItem()
        {
            _grillImages = new Dictionary<string, string>();
            _grillVoidImages = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets or sets the new item background color
        /// </summary>
        public string NewItemBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the selected item background color
        /// </summary>
        public string SelectedItemBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets show item selection
        /// </summary>
        public bool ShowItemSelection { get; set; }

        /// <summary>
        /// Gets or sets the grill changed after the total image
        /// </summary>
        public string GrillChangedAfterTotalImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image to show for delivery early
        /// </summary>
        public string DeliveryEarlyImage { get; set; }

        /// <summary>
        /// Set a non-voided grill type image
        /// </summary>
        /// <param name="grillType">Grill type</param>
        /// <param name="image">Image URI</param>
        public void AddNonVoidedGrillImage(string grillType, string image)
        {
            // Keys are stored lowercased so lookups ignore case, for example "Plain" and "PLAIN"
            // share one entry. A null grill type throws here. ToLower follows the current culture,
            // so storing and looking up must run under the same culture.
            grillType = grillType.ToLower();
            if (_grillImages.ContainsKey(grillType))
            {
                _grillImages[grillType] = image;
            }
            else
            {
                _grillImages.Add(grillType, image);
            }
        }

        /// <summary>
        /// Set a voided type image
        /// </summary>
        /// <param name="grillType">Grill type</param>
        /// <param name="image">Image URI</param>
        public void AddVoidedGrillImage(string grillType, string image)
        {
            // Uses the same lowercasing as the non-voided lookup, so both dictionaries follow one
            // key rule.
            grillType = grillType.ToLower();
            if (_grillVoidImages.ContainsKey(grillType))
            {
                _grillVoidImages[grillType] = image;
            }
            else
            {
                _grillVoidImages.Add(grillType, image);
            }
        }

        /// <summary>
        /// Returns the grill image depending of the grill type and add grill image medium level
        /// </summary>
        /// <param name="grillType">Grill type</param>
        /// <param name="isVoidedItem">Is voided item</param>
        /// <returns>Image URI</returns>
        public string GetGrillImage(string grillType, bool isVoidedItem)
        {
            // The lookup must lowercase the same way as the add methods, or no stored key will
            // match.
            grillType = grillType.ToLower();
            // The voided flag selects which dictionary to search; a missing key gives an empty
            // string, and there is no fallback from one dictionary to the other.
            return isVoidedItem
                       ? _grillVoidImages.ContainsKey(grillType) ? _grillVoidImages[grillType] : ""
                       : _grillImages.ContainsKey(grillType) ? _grillImages[grillType] : "";
        }
    }
}
