/*
 * Builds a choice-disabling sale event from one event element, keeping the ChoiceList text
 * unparsed, or null when it is missing, plus the caller's sequence index and the Time attribute.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_DisableChoice : IEv_DisableChoice, ISaleEvent
    {
        public Ev_DisableChoice(int eventIndex, XElement eventXml)
        {
            choiceList = (string)eventXml.XPathSelectElement("./Ev_DisableChoice/ChoiceList");
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string choiceList { get; set; }
        public int index { get; set; }
        public string time { get; set; }

    }
}
