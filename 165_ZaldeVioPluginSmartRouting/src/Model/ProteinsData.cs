/*
 * Carries an order's proteins together with its order key, store area and UTC model creation time
 * as plain data.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Model
{
    public class ProteinsData
    {
        public List<Protein> Proteins { get; set; }

        public string OrderKey { get; set; }

        public string StoreArea { get; set; }

        public DateTime ModelCreationTimeUtc { get; set; }
    }
}
