/*
 * Exposes one fixed object as a MEF export under the full name of T.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;

namespace ZaldeVio.Framework.Microkernel
{
    public  class SingletonExportProvider<T>  : ExportProvider
    {
        readonly T _singleton;
        readonly string _contractName;

        public SingletonExportProvider(T singleton)
        {
            _singleton = singleton;
            _contractName = typeof(T).FullName;
        }

        protected override IEnumerable<Export> GetExportsCore(ImportDefinition definition, AtomicComposition atomicComposition)
        {
            // Any other contract name gets an empty array, and repeated queries return the same
            // instance.
            return definition.ContractName == _contractName ? new[] { new Export(definition.ContractName, () => _singleton) } : new Export[0];
        }
    }
}
