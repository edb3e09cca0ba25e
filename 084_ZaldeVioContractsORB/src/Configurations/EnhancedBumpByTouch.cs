/*
 * Declares the EnhancedBumpByTouch configuration section, made of an enable flag and an integer
 * CellFreeze parameter. The parameterless constructor supplies the fixed section name and
 * description, and the other constructor lets callers choose both.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class EnhancedBumpByTouch : ConfigurationSectionHolder
    {
        public readonly BooleanParameter Enable = new BooleanParameter("Enable", "True if EnhancedBumpByTouchEnable is enable.");
        public readonly IntParameter CellFreeze = new IntParameter("CellFreeze", "Time for the cell to be freeze after the touch.");
        public EnhancedBumpByTouch(string name, string description) : base(name, description){}
        public EnhancedBumpByTouch() : base("EnhancedBumpByTouch", "EnhancedBumpByTouch configuration"){}
    }
}
