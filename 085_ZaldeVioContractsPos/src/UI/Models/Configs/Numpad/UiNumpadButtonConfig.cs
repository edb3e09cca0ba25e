/*
 * Adds to the shared Button model the NumpadCommand that a numpad key sends. The DataMember mark
 * includes Command in data-contract serialization.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Numpad
{
    [DataContract]
    public class UiNumpadButtonConfig : Button
    {
        [DataMember]
        public NumpadCommand Command { get; set; }
    }
}
