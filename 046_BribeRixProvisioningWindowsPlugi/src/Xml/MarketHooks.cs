/*
 * Holds the serialized settings of a script hook: the hook path as the marketHook element, plus
 * shared device data that is kept out of the XML.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.MarketHooks.Xml
{
    using Shared = BribeRix.Provisioning.Portable.Core.Xml.Shared;

    [XmlRoot("marketHooks")]
    public class MarketHooks : ActivePlugin
    {
        private string marketHook;
        private Shared _sharedData;

        [XmlElement("marketHook")]
        public string MarketHook
        {
            get { return marketHook; }
            set { marketHook = value; }
        }

        [XmlIgnore]
        public Shared SharedData
        {
            get { return _sharedData; }
            set { _sharedData = value; }
        }

        public MarketHooks()
        {
            // Starts with a new Shared so SharedData is not null until a view model assigns the
            // real one.
            SharedData = new Shared();
        }
    }
}
