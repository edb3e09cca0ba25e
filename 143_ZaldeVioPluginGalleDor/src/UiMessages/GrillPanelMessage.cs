/*
 * Builds the "GrillPanel" UI message, which holds the selected protein, the distinct grill
 * segments, the order count, the first-flagged order and a list of the platens.
 */
using ZaldeVio.Plugin.GalleDor.Model;
using ZaldeVio.Plugin.GalleDor.UiMessages.Model;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class GrillPanelMessage : LanrarelMessageBase
    {
        public GrillPanelMessage(string nodeName, GalleDorState state)
            : base(nodeName, "GrillPanel")
        {
            SelectedProtein = state.SelectedProtein;
            // Flattens the segments of every platen cell and keeps one copy of each, so "A" listed
            // in two cells appears once.
            GrillSegments = state.GrillPanel.AllPlatenCells.SelectMany(a => a.Segments).Distinct().ToList();
            OrdersCount = state.Orders.Count();
            // If no order has FirstOrder set, FirstOrDefault gives null, and FirstOrder is then a
            // non-null object whose key and proteins are null.
            FirstOrder = new OrderGrillPanel(state.Orders.FirstOrDefault(a => a.FirstOrder));
            Platens = state.GrillPanel.Platens.Values.ToList();
        }

        public List<string> GrillSegments { get; set; }
        public Protein SelectedProtein { get; set; }
        public int OrdersCount { get; set; }
        public OrderGrillPanel FirstOrder { get; set; }
        public List<Platen> Platens { get; set; }
    }
}
