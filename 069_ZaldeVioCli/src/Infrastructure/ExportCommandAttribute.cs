/*
 * Attribute that exports a class as an ICommand and, being a MetadataAttribute, supplies its Name
 * and Description as the metadata that Bootstrapper and HelpCommand read.
 */
using System;
using System.ComponentModel.Composition;

namespace ZaldeVio.Cli.Infrastructure
{
    [AttributeUsage(AttributeTargets.Class)]
    [MetadataAttribute]
    public sealed class ExportCommandAttribute : ExportAttribute, ICommandMetadata 
    {
        public ExportCommandAttribute(string name)
            : base(typeof (ICommand))
        {
            // A null, empty or whitespace name fails when the attribute is constructed.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException(string.Format("{0} requires a command name.", typeof (ExportCommandAttribute).Name), "name");
            }

            Name = name;
        }

        public string Name { get; private set; }
        public string Description { get; set; }
    }
}
