/*
 * Holds a float screen's dynamic button lists, one per button category, along with the map from
 * each category to the screen slot numbers it fills. Callers register the lists and the slot map
 * first, then ask for button properties. Rendering a category through its list stores the offset
 * it used, and GetNextListOffset reads that offset to page forward. The shared converter turns
 * each button into screen properties.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Pos.Models.Screens;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen
{
    /// <summary>
    /// Classe responsável por manipular cada floatScreen.
    /// </summary>
    public class FloatScreen
    {
        readonly IFloatScreenDynamicButtonConverter _converter;
       
        public int CurrentFloatScreenNumber { get; set; }
        public List<FloatScreenDynamicList> FloatScreenList { get; set; }
        public Dictionary<int, List<int>> DynamicButtonsNumber { get; set; }
        public bool WasDynamicButtonsModified { get; set; }
        public int FirstDynamicButtonsCategory { get; set; }

        public FloatScreen(IFloatScreenDynamicButtonConverter converter)
        {
            // A value of -1 means no float screen is current, and ClearFloatScreen sets it back to
            // -1.
            CurrentFloatScreenNumber = -1;
            FloatScreenList = new List<FloatScreenDynamicList>();
            DynamicButtonsNumber = new Dictionary<int, List<int>>();
            
            _converter = converter;
        }

        public void AddFloatScreenDynamicList(FloatScreenDynamicList list)
        {
            WasDynamicButtonsModified = list.DynamicButtonsList.Count > 0;
            // Adding a list for a category that is already held replaces the old list, so each
            // category keeps at most one list.
            FloatScreenList.RemoveAll(x => x.ButtonCategory == list.ButtonCategory);
            FloatScreenList.Add(list);
        }
        
        public void ClearFloatScreen()
        {
            CurrentFloatScreenNumber = -1;
            FloatScreenList.Clear();

            DynamicButtonsNumber.Clear();
        }

        public void AddDynamicButtonsNumber(Dictionary<int, List<int>> buttonsNumber)
        {
            // Takes the first key in the dictionary's enumeration order, or 0 when the map is
            // empty.
            FirstDynamicButtonsCategory = buttonsNumber.Keys.FirstOrDefault();

            DynamicButtonsNumber = buttonsNumber;           
        }

        public IEnumerable<ScreenButtonProperties> GetButtonPropertiesByOffset(int category, int offset)
        {
            return FloatScreenList.Find(x => x.ButtonCategory == category).GetButtonPropertiesByOffset(
                _converter, offset, DynamicButtonsNumber.FirstOrDefault(y => y.Key == category).Value);
        }

        public int GetNextListOffset(int category)
        {
            // Relies on the ButtonOffset set by the list's last render. For example, offset 2 with
            // 3 slots gives 4, because the last slot shows LastDynamicButton when the list is
            // longer than the slots.
            return FloatScreenList.Find(x => x.ButtonCategory == category).ButtonOffset +
                   DynamicButtonsNumber.FirstOrDefault(y => y.Key == category).Value.Count - 1;
        }

        public IEnumerable<string> GetProductCodeList()
        {
            return FloatScreenList.SelectMany(e => e.GetProductCodeList()).Distinct();
        }

        public void SetPrices(List<ShowPriceInfo> showPriceProperties)
        {
            FloatScreenList.ForEach((e)=>e.SetPrices(showPriceProperties));
        }

        public IEnumerable<ScreenButtonProperties> GetAllButtonProperties()
        {
            return FloatScreenList.SelectMany(x => x.GetButtonPropertiesByOffset(_converter, x.ButtonOffset,
                DynamicButtonsNumber.FirstOrDefault(y => y.Key == x.ButtonCategory).Value));
        }
    }    
}
