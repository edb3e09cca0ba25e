/*
 * Builds the "FoodSafety" UI message with one FoodSafetyDTO per platen. Each DTO gets the platen's
 * key, name and cooking-time configurations plus the shared protein product list.
 */
using ZaldeVio.Plugin.GalleDor.Model;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Plugin.GalleDor.UiMessages.Model.FoodSafetyDTOs;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class FoodSafetyMessage : LanrarelMessageBase
    {
        public IEnumerable<FoodSafetyDTO> FoodSafeties { get; set; }

        public FoodSafetyMessage(string nodeName, GalleDorState state)
            : base(nodeName, "FoodSafety")
        {
            // Select is deferred, so the DTOs are built when the sequence is enumerated and read
            // the state as it stands at that moment.
            FoodSafeties = state.GrillPanel.Platens.Select(platen => 
                new FoodSafetyDTO(platen.Key, platen.Value.Name, platen.Value.ProteinCookingTimeConfigurationList,
                    state.ProteinProductInformationList));
        }
    }
}
