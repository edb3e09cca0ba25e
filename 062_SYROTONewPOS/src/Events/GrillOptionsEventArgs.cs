/*
 * Event payload that carries the customize options chosen for a grill item.
 */
using SYROTO.NewPOS.Entities;

namespace SYROTO.NewPOS.Events
{
  public class GrillOptionsEventArgs : KioskEventArgs
  {
    public CustomizeOptions GrillOptions { get; set; }
  }
}
