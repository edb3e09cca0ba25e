/*
 * Exported to MEF as IHashComputerFactory; each CreateNew call returns a fresh HashComputer, so
 * callers never share one.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Lib.BuildSpecification.Services;

namespace ZaldeVio.Framework.Microkernel.ProductSpecification {
    [Export(typeof(IHashComputerFactory))]
    public class HashComputerFactory : IHashComputerFactory {
        public IHashComputer CreateNew()
        {
            return new HashComputer();
        }
    }
}
