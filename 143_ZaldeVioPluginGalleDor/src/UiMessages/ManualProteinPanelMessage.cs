/*
 * Builds the "ManualProteinPanel" UI message, which lists each protein product's code and name for
 * the UI.
 */
using System.Collections.Generic;
using ZaldeVio.Plugin.GalleDor.Model;
using System.Linq;
using ZaldeVio.Plugin.GalleDor.UiMessages.Model.ManualProteinDTOs;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class ManualProteinPanelMessage : LanrarelMessageBase
    {
        public IEnumerable<ManualProteinDTO> ProteinConfigurations { get; set; }

        public ManualProteinPanelMessage(string nodeName, GalleDorState state)
            : base(nodeName, "ManualProteinPanel")
        {
            // Select is deferred, so the product list is read when the sequence is enumerated, not
            // when the message is built.
            ProteinConfigurations = state.ProteinProductInformationList.Select(proteinProductInfo =>
                new ManualProteinDTO
                {
                    ProductCode = proteinProductInfo.ProductCode,
                    Name = proteinProductInfo.Name
                });
        }
    }
}
