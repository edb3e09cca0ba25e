/*
 * Event payload that hands subscribers the sound database through a public field.
 */
using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
  public class SoundDataEventArgs : KioskEventArgs
  {
    public ISoundDb SoundData;
  }
}
