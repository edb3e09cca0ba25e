using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.ScreenDb.Model
{
    /// <summary>
    /// A named string parameter of an <see cref="Action"/>.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Parameter
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
