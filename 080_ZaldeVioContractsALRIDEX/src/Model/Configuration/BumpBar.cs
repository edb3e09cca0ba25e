/*
 * Holds bump bar settings: two flags, a cell click action string and a list of command buttons.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class BumpBar
    {
        public BumpBar()
        {
            // Starts as an empty list, so a new instance never holds a null list.
            CommandButtons = new List<CommandButton>();
        }

        public bool Available { get; set; }

        public bool Enable { get; set; }

        public string CellClickAction { get; set; }

        public List<CommandButton> CommandButtons { get; set; }
    }
}
