/*
 * Abstract bump bar service: framework ServiceBase plus the IBumpBar contract, with no members
 * added.
 */
using ZaldeVio.Contracts.BumpBar.Models;
using ZaldeVio.Framework.ServiceContracts;
using ServiceBase = ZaldeVio.Framework.ServiceContracts.ServiceBase;

namespace ZaldeVio.Contracts.BumpBar
{
    public abstract class BumpBarBase : ServiceBase, IBumpBar
    {
    }
}
