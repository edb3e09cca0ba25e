/*
 * A node in a configuration tree, holding named parameters, nested sections and list sections.
 * Configure copies values from another tree, matching by name at each level and ignoring incoming
 * names that have no counterpart here. It raises SectionChanged on each section where anything at
 * or below it changed. SetConfigurationContext passes a context down the same tree in the same
 * way. Equality and hashing use only the name and description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZaldeVio.Framework.Extensions;

namespace ZaldeVio.Framework.Configuration
{
    [Serializable]
    public class Section : IEquatable<Section>
    {
        public Section(string name, string description)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (description == null) throw new ArgumentNullException(nameof(description));

            Name = name;
            Description = description;

            // Empty arrays let Configure, Clone and the other loops enumerate a new section
            // without null checks.
            Parameters = new Parameter[0];
            SubSections = new Section[0];
            ListSubSections = new ListSection[0];
        }

        [field: NonSerialized]
        public event EventHandler<SectionChangedEventArgs> SectionChanged;

        public string Name { get; set; }

        public string Description { get; set; }

        public IEnumerable<Parameter> Parameters { get; set; }

        public IEnumerable<Section> SubSections { get; set; }

        public IEnumerable<ListSection> ListSubSections { get; set; }

        [IgnoreDataMember]
        public IEnumerable<Parameter> LegacyLocationParameters
        {
            get
            {
                // Own parameters come first, then those of nested sections depth-first; list
                // sub-sections are not searched.
                var ownParameters = Parameters.Where(a => a.LegacyLocation.IsNotNull());
                var subSectionParameters = SubSections.SelectMany(a => a.LegacyLocationParameters);
                return ownParameters.Concat(subSectionParameters);
            }
        }

        #region Configuration

        public bool Configure(Section newSection)
        {
            var configurationChanged = false;
            var changedParameters = new List<Parameter>();
            foreach (var param in newSection.Parameters)
            {
                var p = Parameters.FirstOrDefault(existing => existing.Name == param.Name);
                // Skips values that already match the stored string or the effective value: own
                // null, default "5", incoming "5" leaves the parameter null. Incoming null against
                // own "7" resets it to null, so it follows the default again.
                if (p != null && p.ValueString != param.ValueString && p.ValueStringOrDefault != param.ValueString)
                {
                    // The setter may throw for a value outside AllowedValues, leaving earlier
                    // parameters already updated.
                    p.ValueString = param.ValueString;
                    changedParameters.Add(p);
                    configurationChanged = true;
                }
            }
            foreach (var subSection in newSection.SubSections)
            {
                var section = SubSections.FirstOrDefault(existing => existing.Name == subSection.Name);
                if (section != null)
                    configurationChanged |= section.Configure(subSection);
            }
            foreach (var subSection in newSection.ListSubSections)
            {
                var section = ListSubSections.FirstOrDefault(p => p.Name == subSection.Name);
                if (section != null)
                    configurationChanged |= section.Configure(subSection);
            }
            if (configurationChanged && SectionChanged != null)
                SectionChanged(this, new SectionChangedEventArgs { Section = this, Parameters = changedParameters });
            return configurationChanged;
        }

        #endregion

        public Parameter Get(string parameterName) { return Parameters.FirstOrDefault(p => p.Name == parameterName); }

        /// <summary>
        /// A parameter of another type makes the cast throw; a missing name returns null.
        /// </summary>
        public TParam Get<TParam>(string parameterName) where TParam : Parameter { return (TParam) Get(parameterName); }

        #region Clone and string serialization

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("Section: ").AppendLine(Name);
            foreach (var param in Parameters) sb.Append(" |- ").AppendLine(param.ToString());
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;
            return Equals((Section) obj);
        }

        public bool Equals(Section other)
        {
            if (other == null) return false;
            // Values are not compared, so two sections with the same name and description are
            // equal whatever their parameters hold.
            return Name == other.Name && Description == other.Description;
        }

        public override int GetHashCode() { return Name.GetHashCode() ^ Description.GetHashCode(); }

        /// <summary>
        /// Deep-copies parameters and sub-sections; event subscribers stay with the original.
        /// </summary>
        public Section Clone()
        {
            return new Section(Name, Description)
            {
                Parameters = Parameters.Select(a => a.Clone()).ToList(),
                SubSections = SubSections.Select(a => a.Clone()).ToList(),
                ListSubSections = ListSubSections.Select(a => a.Clone()).ToList()
            };
        }

        public bool SetConfigurationContext(ConfigurationContext configurationContext)
        {
            var configurationChanged = false;
            var changedParameters = new List<Parameter>();
            foreach (var parameter in Parameters)
            {
                // Each parameter that reports a change goes into the event's list, even if its
                // stored string is unchanged.
                var isChanged = parameter.SetConfigurationContext(configurationContext);
                configurationChanged |= isChanged;
                if (isChanged)
                    changedParameters.Add(parameter);
            }
            foreach (var subSection in SubSections)
                configurationChanged |= subSection.SetConfigurationContext(configurationContext);
            foreach (var subSection in ListSubSections)
                configurationChanged |= subSection.SetConfigurationContext(configurationContext);
            if (configurationChanged && SectionChanged != null)
                SectionChanged(this, new SectionChangedEventArgs { Section = this, Parameters = changedParameters });
            return configurationChanged;
        }

        #endregion
    }
}
