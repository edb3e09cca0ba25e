using System;
using System.Linq;
using System.Reflection;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A base class for holder classes for configuration sections.
    /// </summary>
    public abstract class ConfigurationSectionHolder
    {
        private readonly Lazy<Section> _section;
        
        /// <summary>
        /// Fields are read by reflection on the first use of the section, after the derived
        /// constructor has run, so fields set in a constructor body are captured as well as
        /// those set by initializers.
        /// </summary>
        protected ConfigurationSectionHolder(string name, string description)
        {
            _section = new Lazy<Section>(() => CreateSection(name, description));
        }

        private Section CreateSection(string name, string description)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var fields = GetType().GetFields(flags);

            // sub sections
            var subSections = fields.Where(f => typeof(ConfigurationSectionHolder).IsAssignableFrom(f.FieldType));
            // Parameters, subsections and list sections are stored in the order GetFields returns
            // them, which is not guaranteed to match declaration order.
            var parameters = fields.Where(f => typeof(Parameter).IsAssignableFrom(f.FieldType));
            var listSubSections = fields.Where(f => typeof(ListSectionHolder).IsAssignableFrom(f.FieldType));

            // initialize section
            return new Section(name, description)
            {
                Parameters = parameters.Select(f => (Parameter) f.GetValue(this)).ToArray(),
                SubSections = subSections.Select(f => ((ConfigurationSectionHolder) f.GetValue(this)).InternalSection).ToArray(),
                ListSubSections = listSubSections.Select(f => ((ListSectionHolder) f.GetValue(this)).InternalSection).ToArray()
            };
        }

        /// <summary>
        /// Subscribes straight to the wrapped section, so handlers go with the section instance.
        /// </summary>
        public event EventHandler<SectionChangedEventArgs> SectionChanged
        {
            add { InternalSection.SectionChanged += value; }
            remove { InternalSection.SectionChanged -= value; }
        }

        public Section InternalSection => _section.Value;
    }
}
