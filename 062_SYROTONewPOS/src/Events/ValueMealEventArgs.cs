/*
 * Event payload for a value meal choice, with its BYB selection and a group flag.
 */
using SYROTO.NewPOS.Entities.BYB;
using SYROTO.NewPOS.Entities.Products;

namespace SYROTO.NewPOS.Events
{
  public class ValueMealEventArgs : KioskEventArgs
  {
    public MealSelection ValueMeal { get; set; }
    public BYBSelection BYB { get; set; }
    public bool IsGroup { get; set; }
  }
}
