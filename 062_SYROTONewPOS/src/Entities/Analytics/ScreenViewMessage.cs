/*
 * Records that a named screen was shown, adding only the screen name to what GenericMessage
 * carries, stored unchanged.
 */
using SYROTO.Services.Analytics;
using System.Runtime.Serialization;

namespace SYROTO.NewPOS.Entities.Analytics
{
   public class ScreenViewMessage : GenericMessage
    { 
           private string _screenName;

           [DataMember]
           public string ScreenName
           {
               get { return _screenName; }
               set { _screenName = value; }
           }
    }
}
