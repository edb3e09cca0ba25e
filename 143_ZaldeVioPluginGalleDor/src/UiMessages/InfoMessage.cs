/*
 * Builds the "Info" UI message with one InfoDTO per platen, each given the platen's key, name and
 * cooking-time configurations plus the shared product list.
 */
using ZaldeVio.Plugin.GalleDor.Model;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Plugin.GalleDor.UiMessages.Model.InfoDTOs;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class InfoMessage : LanrarelMessageBase
    {
        public IEnumerable<InfoDTO> ProteinReports { get; set; }

        public InfoMessage(string nodeName, GalleDorState state)
            : base(nodeName, "Info")
        {
            // Select is deferred, so the reports are built when the sequence is enumerated.
            ProteinReports = state.GrillPanel.Platens.Select(platen => 
                new InfoDTO(platen.Key, platen.Value.Name, platen.Value.ProteinCookingTimeConfigurationList,
                    state.ProteinProductInformationList));
        }
    }
}
