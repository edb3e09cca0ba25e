using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A serializable description of a type, so that plugin metadata can cross application
    /// domains without loading the type. A Type converts to it.
    /// </summary>
    [Serializable]
    public class TypeDescriptor : IEquatable<TypeDescriptor>
    {
        public TypeDescriptor(string name, string fullName, string assemblyQualifiedName)
        {
            Name = name;
            FullName = fullName;
            AssemblyQualifiedName = assemblyQualifiedName;
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public string AssemblyQualifiedName { get; private set; }

        public static implicit operator TypeDescriptor(Type type)
        {
            return type == null ? null : new TypeDescriptor(type.Name, type.FullName, type.AssemblyQualifiedName);
        }

        public bool Equals(TypeDescriptor other)
        {
            return other != null && string.Equals(AssemblyQualifiedName, other.AssemblyQualifiedName);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TypeDescriptor);
        }

        public override int GetHashCode()
        {
            return AssemblyQualifiedName != null ? AssemblyQualifiedName.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
