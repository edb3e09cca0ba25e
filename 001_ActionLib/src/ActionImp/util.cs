/*
 * Builds the translated list of five print-style choices, in a fixed order: normal, double-wide,
 * double-height, compressed, emphasized.
 */
using JaltaNex;
using System;
using System.Collections.Generic;

/// <summary>
/// Any reusable funcitnality
/// </summary>
namespace ActionLib.ActionImp
{
    class Util
    {
        /// <summary>
        /// A new list is built on each call, so a caller may change it freely. A choice's position
        /// in the list is its index.
        /// </summary>
        internal static List<String> getPrintOptions()
        {
            return new List<string> 
            { 
                StringGenerator.translateString(StringContainer.PRINT_OPTION_NORMAL),
                StringGenerator.translateString(StringContainer.PRINT_OPTION_DOUBLEWIDE),
                StringGenerator.translateString(StringContainer.PRINT_OPTION_DOUBLEHEIGHT),
                StringGenerator.translateString(StringContainer.PRINT_OPTION_COMPRESSED),
                StringGenerator.translateString(StringContainer.PRINT_OPTION_EMPHISIZED),
            };
        }
    }
}
