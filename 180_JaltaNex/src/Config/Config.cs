using System.Xml.Serialization;

namespace JaltaNex.Config
{
}
