/*
 * Describes a protein type's enabled, assigned and cooking-method flags. ToString joins them with
 * pipes, as in Chicken|Enabled|Unassigned|Clamshell.
 */
namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class ProteinTypeModel
    {
        public bool Enabled { get; set; }
        public bool Assigned { get; set; }
        public string ProteinType { get; set; }
        public bool HasClamshellMethod { get; set; }

        public override string ToString()
        {
            return string.Join("|", new[]
            {
                ProteinType,
                Enabled ? "Enabled" : "Disabled",
                Assigned ? "Assigned" : "Unassigned",
                HasClamshellMethod ? "Clamshell" : "Traditional"
            });
        }
    }
}
