/*
 * Holds one platen's key, name, misconfiguration flag and protein types for the
 * "ProteinAssignment" UI message. The parameterless constructor leaves all members at their
 * defaults. The Platen constructor reads platen without a null check, so platen must not be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.UiMessages.Model
{
    [DataContract]
    public class ProteinAssignmentUiModel
    {
        [DataMember]
        public int PlatenKey { get; set; }
        [DataMember]
        public string PlatenName { get; set; }
        [DataMember]
        public bool Misconfigured { get; set; }
        [DataMember]
        public IEnumerable<ProteinTypeModel> ProteinTypes { get; set; }

        public ProteinAssignmentUiModel()
        {
        }

        public ProteinAssignmentUiModel(Platen platen)
        {
            PlatenKey = platen.Key;
            PlatenName = platen.Name;            
            ProteinTypes = platen.ProteinTypeModelDictionary.Values;
	        Misconfigured = platen.Misconfigured;
        }
    }
}
