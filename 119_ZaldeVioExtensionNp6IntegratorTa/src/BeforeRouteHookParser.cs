/*
 * Converts a routing hook response into the legacy XML string returned to the caller. Fields are
 * mapped onto the legacy contract types and flattened where the legacy form wants text. The result
 * is serialized without an XML declaration and without namespace attributes.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Legacy;

namespace ZaldeVio.Extension.Np6Integrator.TableLocatorRouting
{
    public class BeforeRouteHookParser
    {
        public static string Serialize(BeforeRouteHookResponse response)
        {
            // Registering an empty prefix and namespace keeps XmlSerializer from adding the
            // xmlns:xsi and xmlns:xsd attributes to the root element.
            var nsXml = new XmlSerializerNamespaces();
            nsXml.Add("", "");
            var xmlSerializer = new XmlSerializer(typeof(BeforeRouteHookResponseLegacy));
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            // Lists become comma-joined text, so areas A and B give "A,B". A null production
            // status stays null; otherwise its enum integer is written as text. An item filter
            // with no quantity is written as -1.
            var beforeRouteResponseLegacy = new BeforeRouteHookResponseLegacy
            {
                Abort = response.Abort,
                ProductionStatus = response.ProductionStatus == null ? null : ((int) response.ProductionStatus).ToString(),
                ResetProductionStartTime = response.ResetProductionStartTime,
                RoutedAreas = string.Join(",", response.RoutedAreas),
                SubOrderIds = string.Join(",", response.SubOrderIds),
                Parameters = new ParametersLegacy
                {
                    ParameterList = response.Parameters.Select(m => new ParameterLegacy { Name = m.Key, Value = m.Value }).ToList()
                },
                ItemFilters = response.ItemFilters.Select(m => new ItemFilterLegacy
                {
                    Index = m.Index,
                    Quantity = m.Quantity ?? -1,
                    Remove = m.Remove,
                    ExcludeFromProductionRouting = m.ExcludeFromProductionRouting,
                    ExcludeFromExpoRouting = m.ExcludeFromExpoRouting
                }).ToList()
            };

            using (var stringWriter = new System.IO.StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, beforeRouteResponseLegacy, nsXml);
                    return stringWriter.ToString();
                }
            }
        }
    }
}
