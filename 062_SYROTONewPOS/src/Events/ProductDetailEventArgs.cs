/*
 * Event data that carries a MealSelection.Product plus optional meal info and presentation flags.
 * Five constructors each set a different subset. Any flag not passed stays false, and MealInfo
 * stays null unless given. Only the seven-argument form sets IsInUpdateChoice, IsMakeMeal,
 * SuggestiveSale and IsGroup.
 */
using SYROTO.NewPOS.Entities.Products;

namespace SYROTO.NewPOS.Events
{
    public class ProductDetailEventArgs : KioskEventArgs
    {
        public MealSelection.Product Meal { get; set; }
        public bool ShowQtyControl { get; set; }
        public MealSelection MealInfo { get; set; }
        public bool IsInUpdateChoice { get; set; }
        public bool IsMakeMeal { get; set; }
        public bool SuggestiveSale { get; set; }
        public bool IsGroup { get; set; }
        public bool IsItemValueMeal { get; set; }
        public bool SkipShowGrillOnSale { get; set; }

        public ProductDetailEventArgs(MealSelection.Product meal, bool showQtyControl, MealSelection mealInfo, bool isInUpdateChoice,
            bool isMakeMeal, bool suggestiveSale, bool isGroup)
        {
            Meal = meal;
            ShowQtyControl = showQtyControl;
            MealInfo = mealInfo;
            IsInUpdateChoice = isInUpdateChoice;
            IsMakeMeal = isMakeMeal;
            SuggestiveSale = suggestiveSale;
            IsGroup = isGroup;
        }

        public ProductDetailEventArgs(MealSelection.Product meal, bool showQtyControl, MealSelection mealInfo)
        {
            Meal = meal;
            ShowQtyControl = showQtyControl;
            MealInfo = mealInfo;
        }

        public ProductDetailEventArgs(MealSelection.Product meal, bool showQtyControl)
        {
            Meal = meal;
            ShowQtyControl = showQtyControl;
        }

        /// <summary>
        /// This overload differs from the three-argument MealSelection overload only in the type of
        /// its third parameter. IsItemValueMeal is set only here and in the next overload.
        /// </summary>
        public ProductDetailEventArgs(MealSelection.Product meal, bool showQtyControl, bool isItemValueMeal)
        {
            Meal = meal;
            ShowQtyControl = showQtyControl;
            IsItemValueMeal = isItemValueMeal;
        }

        /// <summary>
        /// This is the only constructor that sets SkipShowGrillOnSale.
        /// </summary>
        public ProductDetailEventArgs(MealSelection.Product meal, bool showQtyControl, bool isItemValueMeal, bool skipShowGrillOnSale)
        {
            Meal = meal;
            ShowQtyControl = showQtyControl;
            IsItemValueMeal = isItemValueMeal;
            SkipShowGrillOnSale = skipShowGrillOnSale;
        }
    }
}
