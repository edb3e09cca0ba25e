/*
 * Bundles grill entries, an operations string and the order product they belong to. The
 * constructor is the only place that sets all three together.
 */
#region Using

using System.Collections.ObjectModel;
using SYROTO.NewPOS.Entities;
using Grill = SYROTO.NewPOS.Entities.Products.MealSelection.Grill;

#endregion

namespace SYROTO.NewPOS.Events
{
    public class GrillResultEventArgs:KioskEventArgs
    {
        #region Properties

        public ObservableCollection<Grill> GrillResult { get; set; }

        public string GrillOperations { get; set; }

        public OrderItemProduct GrillProduct { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores references as given, so the collection is shared with the caller and later
        /// changes to it are visible to handlers.
        /// </summary>
        public GrillResultEventArgs(ObservableCollection<Grill> grillInformation, string grillOperations, OrderItemProduct grillProduct)
        {
            this.GrillResult = grillInformation;
            this.GrillOperations = grillOperations;
            this.GrillProduct = grillProduct;
        }
        #endregion

    }
}
