/*
 * Adds to the shared Button model the ScreenNumpadCommand that an on-screen key sends. The
 * DataMember mark includes Command in data-contract serialization.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.ScreenNumpad
{
    [DataContract]
    public class UiScreenNumpadButtonConfig : Button
    {
        [DataMember]
        public ScreenNumpadCommand Command { get; set; }
    }
}
