using System.Collections.Generic;
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Portable.Core.Xml
{
    /// <summary>Assets\Dropdowns.xml: the editable drop-down lists of the plugins.</summary>
    [XmlRoot("dropdowns")]
    public class DropdownBase
    {
        public DropdownBase()
        {
            DropdownItems = new List<DropdownItemBase>();
        }

        [XmlElement("dropdown")]
        public List<DropdownItemBase> DropdownItems { get; set; }
    }

    /// <summary>One drop-down list of one plugin.</summary>
    public class DropdownItemBase
    {
        public DropdownItemBase()
        {
            Items = new List<DropDownItem>();
        }

        [XmlAttribute("pluginAssembly")]
        public string PluginAssembly { get; set; }

        [XmlAttribute("name")]
        public string DropDownName { get; set; }

        [XmlElement("item")]
        public List<DropDownItem> Items { get; set; }
    }

    /// <summary>One entry of a drop-down list.</summary>
    public class DropDownItem
    {
        [XmlAttribute("displayName")]
        public string DisplayName { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }

        [XmlAttribute("order")]
        public int Order { get; set; }
    }
}
