/*
 * Parses an Event XML document for the LANRAREL product selection screen into translated titles, a
 * product list type and a list of button groups. The constructor reads the GroupLANRARELProducts
 * attributes, then passes the whole document to GatherScreenSelectionLANRARELButtons. That method
 * maps each GroupLANRARELProduct element through LANRARELGroupInfo.FromEvent, which in turn maps
 * each ProductLANRARELButton element through ProductSelectionLANRARELButton.FromEvent. Failures at
 * both levels are logged rather than thrown.
 */
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities.BYB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Events
{
  public class ShowScreenSelectionLANRARELEventArgs : KioskEventArgs
  {
    public List<LANRARELGroupInfo> ScreenSelectionLANRARELGroups { get; set; }

    public string ProductListType { get; set; }

    public string MainTitle { get; set; }

    public string MainSubTitle { get; set; }

    /// <summary>
    /// Any exception, such as a missing Event element or a group without a title attribute, is
    /// logged and an empty list is returned instead.
    /// </summary>
    static List<LANRARELGroupInfo> GatherScreenSelectionLANRARELButtons(XDocument messageXml)
    {
      try
      {
        List<LANRARELGroupInfo> SelectionLANRARELButtons = messageXml.Element("Event").Element("GroupLANRARELProducts").Elements("GroupLANRARELProduct")
          .Select(LANRARELGroupInfo.FromEvent)
          .ToList();

        return SelectionLANRARELButtons;
      }
      catch(Exception ex)
      {
        LogHelper.Log.ErrorFormat(@"Exception gathering buttons of screen LANRAREL selection selec from message: {0}." + Environment.NewLine + "Exception: {1}", messageXml, ex.ToString(), LogEventID.NPOSScreenExceptions);
        return new List<LANRARELGroupInfo>();
      }
    }

    /// <summary>
    /// Titles are only set when GroupLANRARELProducts exists; otherwise they stay null while groups
    /// still come back empty.
    /// </summary>
    public ShowScreenSelectionLANRARELEventArgs(XDocument messageXml)
    {
      try
      {
        var messageXmlElement = messageXml.Element("Event");

        // Without an Event root the groups property stays null, unlike the empty list returned
        // when only GroupLANRARELProducts is missing.
        if(messageXmlElement != null)
        {
          var valProductListType = messageXmlElement.Element("GroupLANRARELProducts");

          if(valProductListType != null)
          {
            // Absent attributes become empty strings rather than null.
            ProductListType = valProductListType.Attribute("productsType") != null ? valProductListType.Attribute("productsType").Value : "";
            MainTitle = valProductListType.Attribute("mainTitle") != null ? valProductListType.Attribute("mainTitle").Value : "";
            // The translated text is used as a format string with the raw key as argument {0}, so
            // a translation can embed the original value.
            MainTitle = string.Format(FormatHelper.Translate_I18N(MainTitle), MainTitle);
            MainSubTitle = valProductListType.Attribute("mainSubTitle") != null ? valProductListType.Attribute("mainSubTitle").Value : "";
            MainSubTitle = string.Format(FormatHelper.Translate_I18N(MainSubTitle), MainSubTitle);
          }

          ScreenSelectionLANRARELGroups = GatherScreenSelectionLANRARELButtons(messageXml);
        }
      }
      catch(Exception ex)
      {
        LogHelper.Log.ErrorFormat("Error parsing ShowScreenEventArgs.ScreenNumbers from the message: {0}\n\nError: {1}", messageXml.ToString(), ex.ToString(), LogEventID.NPOSScreenExceptions);
      }
    }
  }

  /// <summary>
  /// One named group of product buttons on the LANRAREL selection screen.
  /// </summary>
  public class LANRARELGroupInfo
  {
    public string GroupName { get; set; }
    public string GroupTitle { get; set; }
    public List<ProductSelectionLANRARELButton> ProductLANRARELButtons { get; set; }
    /// <summary>
    /// Returns null for an element without a name attribute, so the gathered group list can contain
    /// null entries; a named group without a title attribute throws.
    /// </summary>
    public static LANRARELGroupInfo FromEvent(XElement itemElement)
    {
      var valGroupName = itemElement.Attribute("name");

      if(valGroupName != null)
      {
        var lanrarelGroupInfo = new LANRARELGroupInfo()
        {
          GroupName = itemElement.Attribute("name").Value,
          GroupTitle = itemElement.Attribute("title").Value,
          ProductLANRARELButtons = itemElement.Elements("ProductLANRARELButton")
          .Select(ProductSelectionLANRARELButton.FromEvent)
          .ToList()
        };
        // The group title goes through the same translate-then-format step as the screen titles.
        lanrarelGroupInfo.GroupTitle = string.Format(FormatHelper.Translate_I18N(lanrarelGroupInfo.GroupTitle), lanrarelGroupInfo.GroupTitle);
        return lanrarelGroupInfo;
      }

      return null;
    }
  }
}
