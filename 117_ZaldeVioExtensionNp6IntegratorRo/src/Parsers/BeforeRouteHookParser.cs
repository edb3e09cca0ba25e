/*
 * Converts before-route hook messages between the XML legacy types and the contract types.
 * Deserialize turns an incoming XElement into a BeforeRouteHookRequest: it deserializes the legacy
 * request, copies it field by field, parses the business day and builds an item list and a
 * parameter dictionary. Serialize flattens a BeforeRouteHookResponse into the legacy response and
 * writes it as an XML string. The two methods share no state and can be called in any order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Legacy;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Parsers
{
    public class BeforeRouteHookParser
    {
        /// <summary>
        /// The legacy request must carry Order, its Items and a ParameterList, since all three are
        /// dereferenced without checks during the copy.
        /// </summary>
        public static BeforeRouteHookRequest Deserialize(XElement xElement)
        {
            // A new XmlSerializer is built for each call. The element's root must match the
            // mapping of BeforeRouteHookRequestLegacy, otherwise Deserialize throws
            // InvalidOperationException.
            var serializer = new XmlSerializer(typeof(BeforeRouteHookRequestLegacy));
            BeforeRouteHookRequestLegacy response;

            // The element is turned back into text so the serializer can read it through a
            // TextReader.
            using (TextReader reader = new StringReader(xElement.ToString()))
            {
                response = (BeforeRouteHookRequestLegacy)serializer.Deserialize(reader);
            }

            // BusinessDay must match yyyy-MM-dd in the invariant culture, or ParseExact throws
            // FormatException. Items are copied into a new list in their original order.
            // Parameters become a dictionary keyed by name, and a repeated name makes ToDictionary
            // throw ArgumentException.
            return new BeforeRouteHookRequest
                   {
                       Destination = response.Destination,
                       DestinationType = response.DestinationType,
                       Originator = response.Originator,
                       BusinessDay = DateTime.ParseExact(response.BusinessDay, "yyyy-MM-dd", CultureInfo.InvariantCulture),
                       Order = new Order
                               {
                                   OrderKey = response.Order.OrderKey,
                                   SubOrderId = response.Order.SubOrderId,
                                   TrackSaleStatus = response.Order.TrackSaleStatus,
                                   TrackProductionStatus = response.Order.TrackProductionStatus,
                                   SaleStatus = response.Order.SaleStatus,
                                   ProductionStatus = response.Order.ProductionStatus,
                                   PodType = response.Order.PodType,
                                   RemPodType = response.Order.RemPodType,
                                   Major = response.Order.Major,
                                   Minor = response.Order.Minor,
                                   PosSource = response.Order.PosSource,
                                   TenderPos = response.Order.TenderPos,
                                   SaleType = response.Order.SaleType,
                                   TableTagId = response.Order.TableTagId,
                                   RoutedQueues = response.Order.RoutedQueues,
                                   Items = response.Order.Items.Select(p => new Item
                                                                            {
                                                                                Code = p.Code,
                                                                               Level = p.Level,
                                                                               Quantity = p.Quantity,
                                                                               IsDeliverEarly = p.IsDeliverEarly,
                                                                               Index = p.Index
                                                                           })
                                                        .ToList()
                               },
                       Parameters = response.Parameters.ParameterList.ToDictionary(p => p.Name,
                                                                                   p => p.Value)
                   };
        }

        /// <summary>
        /// Builds the legacy response XML with no declaration and no namespace attributes. Null
        /// RoutedAreas, SubOrderIds, Parameters or ItemFilters make the joins and selects throw;
        /// only LanrarelDressAlerts may be null.
        /// </summary>
        public static string Serialize(BeforeRouteHookResponse response)
        {
            // Mapping the empty prefix to the empty namespace is what stops the serializer from
            // adding its default xmlns:xsi and xmlns:xsd declarations.
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            // The legacy type's XML mapping fixes the shape of the output, not the contract type.
            var serializer = new XmlSerializer(typeof(BeforeRouteHookResponseLegacy));
            var xmlWriterSettings = new XmlWriterSettings
                                    {
                                        OmitXmlDeclaration = true
                                    };

            // ProductionStatus is written as the enum's integer value, so a status whose value is
            // 2 becomes "2", and it is null when absent. Area and sub-order lists are joined
            // without spaces: ["A","B"] becomes "A,B", and an empty list becomes an empty string.
            var result = new BeforeRouteHookResponseLegacy
                         {
                             Abort = response.Abort,
                             ResetProductionStartTime = response.ResetProductionStartTime,
                             ProductionStatus = response.ProductionStatus.HasValue
                                                    ? ((int)response.ProductionStatus.Value).ToString()
                                                    : null,
                             RoutedAreas = string.Join(",",
                                                       response.RoutedAreas),
                             SubOrderIds = string.Join(",",
                                                       response.SubOrderIds),
                             Parameters = new ParametersLegacy
                                          {
                                              ParameterList = response.Parameters.Select(p => new ParameterLegacy
                                                                                              {
                                                                                                  Name = p.Key,
                                                                                                  Value = p.Value
                                                                                              })
                                                                      .ToList()
                                          },
                             ItemFilters = response.ItemFilters.Select(p =>
                                                                       {
                                                                           // A missing Quantity is encoded as -1, so zero stays
                                                                           // distinct from absent. For example, a filter with a
                                                                           // null Quantity and Remove true becomes Quantity -1
                                                                           // and Remove true.
                                                                           var itemFilterLegacy = new ItemFilterLegacy()
                                                                           {
                                                                               Index = p.Index,
                                                                               Quantity = p.Quantity ?? -1,
                                                                               Remove = p.Remove,
                                                                               ExcludeFromProductionRouting = p.ExcludeFromProductionRouting,
                                                                               ExcludeFromExpoRouting = p.ExcludeFromExpoRouting
                                                                           };
                                                                           return itemFilterLegacy;
                                                                       })
                                                 .ToList(),
                             LanrarelDressAlerts = response.LanrarelDressAlerts == null
                                                  ? null
                                                  : response.LanrarelDressAlerts.Select(p => new LanrarelDressAlertLegacy
                                                                                        {
                                                                                            MessageKey = p.MessageKey,
                                                                                            StartDisplayTime = p.StartDisplayTime,
                                                                                            EndDisplayTime = p.EndDisplayTime,
                                                                                            DisplayTime = p.DisplayTime,
                                                                                            RemoveOnlyOnBump = p.RemoveOnlyOnBump
                                                                                        })
                                                            .ToList()
                         };

            // The XmlWriter writes into this StringWriter, and its buffer becomes the returned
            // string.
            using (var textWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(textWriter,
                                                        xmlWriterSettings))
                {
                    serializer.Serialize(xmlWriter,
                                         result,
                                         ns);

                    return textWriter.ToString();
                }
            }
        }
    }
}
