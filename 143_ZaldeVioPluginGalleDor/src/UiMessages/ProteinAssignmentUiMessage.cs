/*
 * Builds the "ProteinAssignment" UI message with one ProteinAssignmentUiModel per platen. Select
 * is deferred, so the models are built when the sequence is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class ProteinAssignmentUiMessage : LanrarelMessageBase
    {
        public IEnumerable<UiMessages.Model.ProteinAssignmentUiModel> Platens { get; set; }

        public ProteinAssignmentUiMessage(string nodeName, GalleDorState state)
            : base(nodeName, "ProteinAssignment")
        {
            Platens = state.GrillPanel.Platens
                .Select((platen) => new UiMessages.Model.ProteinAssignmentUiModel(platen.Value));
        }
    }
}
