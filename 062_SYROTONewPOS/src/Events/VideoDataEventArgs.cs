/*
 * Event payload that hands subscribers the video database through a public field.
 */
using SYROTO.NewPOS.Configuration.Core;

namespace SYROTO.NewPOS.Events
{
  public class VideoDataEventArgs : KioskEventArgs
  {
    public IVideoDb VideoData;
  }
}
