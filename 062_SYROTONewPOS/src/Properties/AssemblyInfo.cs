using System.Runtime.CompilerServices;

// The NewPOS message classes are internal; the tests reach them directly.
[assembly: InternalsVisibleTo("Syroto.Tests")]
