/*
 * Exports CachedLogBase<CashDrawerStatus> for composition as ICachedLog<CashDrawerStatus>, adding
 * no members.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Models;

namespace ZaldeVio.Driver.HttpDrivers.CashDrawer
{
    [Export(typeof(ICachedLog<CashDrawerStatus>))]
    public class CashDrawerCachedLog : CachedLogBase<CashDrawerStatus>
    {
        // No code required here
    }
}
