using System.ComponentModel.Composition;

namespace ZaldeVio.Framework.Common.Wrappers.Assembly
{
    /// <summary>Static members of <see cref="System.Reflection.Assembly"/> behind an interface.</summary>
    public interface IAssemblyFactory
    {
        /// <summary>The framework assembly that holds this wrapper; its version is the framework's.</summary>
        System.Reflection.Assembly GetExecutingAssembly();
    }

    [Export(typeof(IAssemblyFactory))]
    public class AssemblyFactory : IAssemblyFactory
    {
        public System.Reflection.Assembly GetExecutingAssembly()
        {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }
    }
}
