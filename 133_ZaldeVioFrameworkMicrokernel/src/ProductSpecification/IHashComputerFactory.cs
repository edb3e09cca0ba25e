/*
 * Creates a new hash computer.
 */
using ZaldeVio.Lib.BuildSpecification.Services;

namespace ZaldeVio.Framework.Microkernel.ProductSpecification
{
    public interface IHashComputerFactory
    {
        IHashComputer CreateNew();
    }
}
