/*
 * Builds a check box list of ECR options from EftPosSettings.ECROptions, labelling each with a
 * translated "#ECR" string. Checking or unchecking a box adds or subtracts that box's Tag value in
 * a running total. getValue reports that total as text. The constructor replaces the base class's
 * empty list before it attaches the handlers, so the handlers land on the list that is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using ActionLib.Controls;
using JaltaNex;

using JaltaNex.Action;
using JaltaNex.Reader;

using TalvaBex;

namespace ActionLib.Paramaters
{
    class IParamEcrOptions : IParamCheckBoxList
    {
        /// <summary>
        /// Running sum of the checked boxes' tags; it starts at 0 whatever the boxes' initial state
        /// is.
        /// </summary>
        private int ECROptions;

        public IParamEcrOptions() : base()
        {
            CreateConfigurationCheckBoxList();
            checkBoxList.AddCheckBoxChecked(new RoutedEventHandler(CheckBoxZone_Checked));
            checkBoxList.AddCheckBoxUnchecked(new RoutedEventHandler(CheckBoxZone_Unchecked));
        }

        private void CreateConfigurationCheckBoxList()
        {
            List<int> ecrValues = EftPosSettings.ECROptions;
            List<string> ecrStrings = getEcrText(ecrValues);
            // getEcrText yields one string per value, so getTheList's length check passes here.
            checkBoxList = new CheckBoxList(getTheList(ecrStrings, ecrValues));
        }

        public ObservableCollection<CheckBoxList.BoolStringClass> getTheList(List<string> itemList, List<int> valueList)
        {
            // Mismatched lengths give null instead of a partial list.
            if (itemList.Count != valueList.Count)
                return null;
            ObservableCollection<CheckBoxList.BoolStringClass> coll = new ObservableCollection<CheckBoxList.BoolStringClass>();

            for (int i = 0; i < itemList.Count; i++)
            {
                coll.Add(new CheckBoxList.BoolStringClass() { TheText = itemList[i], TheValue = valueList[i] });
            }
            return coll;
        }

        public override string getValue()
        {
            // With boxes tagged 1 and 4 checked, this returns "5".
            return ECROptions + "";
        }

        private static List<string> getEcrText(List<int> ecrValues)
        {

            List<string> ecrStringList = new List<string>();
            foreach (int i in ecrValues)
            {
                // For value 3 the translation key is "#ECR3".
                ecrStringList.Add(StringGenerator.translateString("#ECR" + i));
            }
            return ecrStringList;
        }

        private void CheckBoxZone_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            // The Tag is parsed as an integer, so each box's Tag must hold one.
            ECROptions += int.Parse(cb.Tag.ToString());
        }
        private void CheckBoxZone_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            ECROptions -= int.Parse(cb.Tag.ToString());
        }
    }
}
