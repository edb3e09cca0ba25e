/*
 * Event payload that hands subscribers the store database through a public field.
 */
using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
  public class StoreDataEventArgs : KioskEventArgs
  {
    public IStoreDb StoreData;
  }
}
