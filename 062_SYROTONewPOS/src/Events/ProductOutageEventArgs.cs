/*
 * Carries the product codes reported out of stock when new product outages are raised.
 */
using System.Collections.Generic;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Entities;
using SYROTO.NewPOS.Communication;

namespace SYROTO.NewPOS.Events
{
    public class ProductOutageEventArgs : KioskEventArgs
    {
        public List<string> ProductOutages { get; set; }
    }
}
