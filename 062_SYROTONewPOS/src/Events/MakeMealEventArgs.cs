/*
 * Event arguments pairing a value-meal MealSelection with an integer index.
 */
#region Using

using SYROTO.NewPOS.Entities.Products;

#endregion

namespace SYROTO.NewPOS.Events
{
    public class MakeMealEventArgs : KioskEventArgs
    {
        public int Index { get; set; }
        public MealSelection ValueMeal { get; set; }   
    }
}
