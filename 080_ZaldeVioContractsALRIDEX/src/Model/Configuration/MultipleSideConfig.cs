/*
 * A single side entry: a number, a sequence of short names, display text and an image string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class MultipleSideConfig
    {
        public int Number { get; set; }

        public IEnumerable<string> ShortNames { get; set; }

        public string Text { get; set; }

        public string Image { get; set; }
    }
}
