/*
 * Returns debounced wrappers, 30 ms by default; the generic wrapper takes single items while the
 * wrapped action takes an ISet<T>.
 */
namespace ZaldeVio.Framework.InternalServices.Debounce
{
    using System;
    using System.Collections.Generic;

    public interface IDebouncer
    {
        Action Debounce(Action action, int milliseconds = 30);

        Action<T> Debounce<T>(Action<ISet<T>> action, int milliseconds = 30);
    }
}
