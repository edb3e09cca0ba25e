using System;
using System.Reflection;

namespace ZaldeVio.Framework
{
    /// <summary>
    /// A serializable description of an assembly: its name, where it was loaded from and its
    /// public key token (upper-case hex, empty when unsigned). An Assembly converts to it.
    /// </summary>
    [Serializable]
    public class AssemblyDescriptor : IEquatable<AssemblyDescriptor>
    {
        public AssemblyDescriptor(string name, string fullName, string codeBase, string publicKeyToken)
        {
            Name = name;
            FullName = fullName;
            CodeBase = codeBase;
            PublicKeyToken = publicKeyToken;
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public string CodeBase { get; private set; }
        public string PublicKeyToken { get; private set; }

        public static implicit operator AssemblyDescriptor(Assembly assembly)
        {
            if (assembly == null)
                return null;
            AssemblyName name = assembly.GetName();
            return new AssemblyDescriptor(name.Name, name.FullName, assembly.Location, (name.GetPublicKeyToken() ?? new byte[0]).ToHexadecimalString());
        }

        public bool Equals(AssemblyDescriptor other)
        {
            return other != null && string.Equals(FullName, other.FullName) && string.Equals(CodeBase, other.CodeBase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AssemblyDescriptor);
        }

        public override int GetHashCode()
        {
            return FullName != null ? FullName.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
