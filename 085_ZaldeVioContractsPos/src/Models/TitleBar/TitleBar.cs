/*
 * Data contract for a title bar; the constructor creates an empty Text, so a fresh instance never
 * carries null text.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.TitleBar
{
    [System.Serializable]
    [DataContract]
    public class TitleBar
    {
        public TitleBar()
        {
            Text = new TextContainer();
        }

        [DataMember]
        public TextContainer Text { get; set; }
    }
}
