/*
 * Holds one application entry read from XML, where order and filename come from attributes while
 * path and install flag are set only at runtime.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Plugins.Applications.Xml
{
    public class Application : IDeepCloneable<Application>
        {
            [XmlAttribute("order")]
            public int Order { get; set; }

            [XmlAttribute("filename")]
            public string Filename { get; set; }

            /// <summary>
            /// XmlSerializer skips Path and ShouldInstall, so after deserializing they keep their
            /// defaults until code sets them.
            /// </summary>
            [XmlIgnore]
            public string Path { get; set; }
            [XmlIgnore]
            public bool ShouldInstall { get; set; }
            #region IDeepCloneable implementation.

            /// <summary>
            /// Copies all four properties, including the runtime-only ones, into a new instance.
            /// </summary>
            public Application DeepClone()
            {
                return new Application()
                {
                    Path = Path,
                    Order = Order,
                    Filename = Filename,
                    ShouldInstall = ShouldInstall
                };
            }

            #endregion
        }
}
