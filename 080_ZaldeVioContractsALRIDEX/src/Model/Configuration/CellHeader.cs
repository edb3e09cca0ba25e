using System.Collections.Generic;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    /// <summary>
    /// Header colors, flags and images, plus a lookup of image URIs keyed by pod.
    /// </summary>
    public class CellHeader
    {
        #region constructor

        public CellHeader()
        {
            // Both sale types are created here so SaleTypeEatIn and SaleTypeTakeOut are never null
            // unless set to null later.
            _podImages = new Dictionary<string, string>();
            SaleTypeEatIn = new SaleType();
            SaleTypeTakeOut = new SaleType();
        }
        #endregion

        /// <summary>
        /// Assigned only in the constructor, so its contents can change through AddPodImage but the
        /// dictionary itself is never replaced.
        /// </summary>
        private readonly Dictionary<string, string> _podImages;

        #region Properties

        /// <summary>
        /// Gets or sets the background color used by background image
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font color
        /// </summary>
        public string FontColor { get; set; }

        /// <summary>
        /// Gets or sets true if display the sale type into header
        /// </summary>
        public bool DisplaySaleType { get; set; }

        /// <summary>
        /// Gets or sets true to display the side indicator
        /// </summary>
        public bool DisplaySideIndicator { get; set; }

        /// <summary>
        /// Gets or sets the indicator if destination image should be displayed
        /// </summary>
        public bool DisplayDestinationImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image which shows the order is part of a multi order
        /// </summary>
        public string MultiOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image which shows the order is held
        /// </summary>
        public string HeldImage { get; set; }

        /// <summary>
        /// Gets or sets the URI URI of the image which shows the order is held and part of a multi order
        /// </summary>
        public string HeldMultiOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image which shows an order was swapped when swap feature is enabled
        /// </summary>
        public string SwapOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image which shows a multi-order is swapped when swap feature is enabled
        /// </summary>
        public string SwapMultiOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image which shows an order is modified
        /// </summary>
        public string ModifiedOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image which shows a multi order is modified
        /// </summary>
        public string MultipleModifiedOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the order inserted image
        /// </summary>
        public string InsertedOrderImage { get; set; }

        /// <summary>
        /// Gets or set the order inserted image for multiorder
        /// </summary>
        public string MultiInsertedOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the recall order background color
        /// </summary>
        public string RecallOrderBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font color of the side indicator header when it is disabled
        /// </summary>
        public string SideIndicatorDisabledFontColor { get; set; }

        /// <summary>
        /// Gets or sets the value of DisplayOnlyNumbersInOrderIdentification
        /// </summary>
        public bool DisplayOnlyNumbersInOrderIdentification { get; set; }

        /// <summary>
        /// Gets or sets the sales type of eat in
        /// </summary>
        public SaleType SaleTypeEatIn { get; set; }

        /// <summary>
        /// Gets or sets the sales type of take out
        /// </summary>
        public SaleType SaleTypeTakeOut { get; set; }

        /// <summary>
        /// Gets or sets the font color of the eat in sale type text
        /// </summary>
        public string SaleTypeEatInTextFontColor { get; set; }

        /// <summary>
        /// Gets or sets the font color of the take out sale type text
        /// </summary>
        public string SaleTypeTakeOutTextFontColor { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image for mobile curbside
        /// </summary>
        public string MobileCurbsideImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image for mobile in lobby eatin
        /// </summary>
        public string MobileInLobbyEatInImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image for mobile in lobby takeout
        /// </summary>
        public string MobileInLobbyTakeOutImage { get; set; }

        /// <summary>
        /// Gets or sets the uri of the image for regular drive through
        /// </summary>
        public string RegularDTImage { get; set; }

        /// <summary>
        /// Gets or sets the uri of the image for mobile drive through
        /// </summary>
        public string MobileDTImage { get; set; }

        /// <summary>
        /// Gets or sets the color of the header when the order is delivered early
        /// </summary>
        public string PrioritizationHeaderColor { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Add a pod image
        /// </summary>
        /// <param name="pod">Pod</param>
        /// <param name="image">Image URI</param>
        public void AddPodImage(string pod, string image)
        {
            // A repeat pod overwrites the stored image, so loading the same setting twice never
            // throws.
            if (_podImages.ContainsKey(pod))
            {
                _podImages[pod] = image;
            }
            else
            {
                _podImages.Add(pod, image);
            }  
        }

        /// <summary>
        /// Returns the pod image depending of the pod and the add pod image mediu level
        /// </summary>
        /// <param name="pod">Pod</param>
        /// <returns>Image URI</returns>
        public string GetPodImage(string pod)
        {
            // A missing pod gives an empty string, not null; pod keys are case-sensitive.
            return _podImages.ContainsKey(pod)
                       ? _podImages[pod]
                       : "";
        }

        #endregion
    }
}
