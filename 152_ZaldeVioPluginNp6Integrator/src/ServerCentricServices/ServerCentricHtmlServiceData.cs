/*
 * Holds one server-centric HTML service entry: its type, name, group, parameter attribute and
 * value, and a per-file service limit, and it builds a system property name from the type.
 */
namespace ZaldeVio.Plugin.Np6Integrator.ServerCentricServices
{
    public class ServerCentricHtmlServiceData
    {
        public string Type { get; set; }
        public int MaxServicesPerFile { get; set; }

        /// <summary>
        /// With Type "Printers" this gives "IxveRio.MaxNumberOfPrintersPerPosDb".
        /// </summary>
        public string MaxNumberPerFileSystemProperty
		{
			// A null Type formats as empty text, giving "IxveRio.MaxNumberOfPerPosDb".
			get {return string.Format("IxveRio.MaxNumberOf{0}PerPosDb", Type); }
		}
        public string Name { get; set; }
        public string ParameterAttribute { get; set; }
        public string ParameterValue { get; set; }
        public string Group { get; set; }
    }
}
