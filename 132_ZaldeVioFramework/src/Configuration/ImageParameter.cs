/*
 * Image-specific parameter type that adds nothing beyond the MediaParameter behaviour it inherits.
 */
using System;

namespace ZaldeVio.Framework.Configuration {
    [Serializable]
    public class ImageParameter : MediaParameter {
        public ImageParameter(string name, string description) : base(name, description) { }
    }
}
