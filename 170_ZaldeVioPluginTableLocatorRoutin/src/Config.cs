/*
 * Defines the TableLocatorRouting configuration section: TimeToKeepOrders sets how far back
 * ProcessNotification purges orders and defaults to two hours, and TableLocator nests the table
 * locator settings as a subsection.
 */
using System;
using ZaldeVio.Framework.Configuration;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.TableLocatorRouting
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly TimeSpanParameter TimeToKeepOrders = new TimeSpanParameter("TimeToKeepOrders", "Time used to remove old orders from SmartRouting")
        {
            DefaultValue = TimeSpan.FromHours(2)
        };

        public readonly TableLocatorConfig TableLocator = new TableLocatorConfig();

        public Config()
            : base("TableLocatorRouting", "TableLocatorRouting related parameters")
        {
        }
    }
}
