using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.ScreenDb.Model
{
    /// <summary>
    /// An action of a screen or button: its name (the NP6 command or workflow), when it fires
    /// ("onclick", ...) and its named parameters.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Action
    {
        public Action()
        {
            Parameters = new List<Parameter>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public List<Parameter> Parameters { get; set; }
    }
}
