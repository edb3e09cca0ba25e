using System;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Wraps a delegate in a remotable object, so a handler given from one application domain can
    /// be attached to an event or callback in another (only the wrapper crosses the boundary; the
    /// delegate runs in its own domain). The same Handle is attached and detached; Dispose drops
    /// the delegate, after which Handle does nothing.
    /// </summary>
    public static class DelegateWrapper
    {
        public static InternalDelegateWrapper Wrap(Action action) => new InternalDelegateWrapper(action);

        public static InternalDelegateWrapper<T> Wrap<T>(Action<T> action) => new InternalDelegateWrapper<T>(action);

        public static InternalDelegateWrapper<T1, T2> Wrap<T1, T2>(Action<T1, T2> action) => new InternalDelegateWrapper<T1, T2>(action);


        public static InternalFuncWrapper<T1, T2, TResult> WrapFunc<T1, T2, TResult>(Func<T1, T2, TResult> func) => new InternalFuncWrapper<T1, T2, TResult>(func);

        public static InternalDelegateEventHandlerWrapper<TArgs> WrapEventHandler<TArgs>(EventHandler<TArgs> handler) where TArgs : EventArgs => new InternalDelegateEventHandlerWrapper<TArgs>(handler);
    }

    public abstract class InternalWrapperBase<TDelegate> : MarshalByRefObject, IDisposable where TDelegate : class
    {
        protected InternalWrapperBase(TDelegate target)
        {
            Target = target;
        }

        protected TDelegate Target { get; private set; }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Dispose()
        {
            Target = null;
        }
    }

    public class InternalDelegateWrapper : InternalWrapperBase<Action>
    {
        public InternalDelegateWrapper(Action target) : base(target) { }

        public void Handle() => Target?.Invoke();
    }

    public class InternalDelegateWrapper<T> : InternalWrapperBase<Action<T>>
    {
        public InternalDelegateWrapper(Action<T> target) : base(target) { }

        public void Handle(T arg) => Target?.Invoke(arg);
    }

    public class InternalDelegateWrapper<T1, T2> : InternalWrapperBase<Action<T1, T2>>
    {
        public InternalDelegateWrapper(Action<T1, T2> target) : base(target) { }

        public void Handle(T1 arg1, T2 arg2) => Target?.Invoke(arg1, arg2);
    }

    public class InternalFuncWrapper<T1, T2, TResult> : InternalWrapperBase<Func<T1, T2, TResult>>
    {
        public InternalFuncWrapper(Func<T1, T2, TResult> target) : base(target) { }

        public TResult Handle(T1 arg1, T2 arg2)
        {
            var target = Target;
            return target == null ? default(TResult) : target(arg1, arg2);
        }
    }

    public class InternalDelegateEventHandlerWrapper<TArgs> : InternalWrapperBase<EventHandler<TArgs>> where TArgs : EventArgs
    {
        public InternalDelegateEventHandlerWrapper(EventHandler<TArgs> target) : base(target) { }

        public void Handle(object sender, TArgs args) => Target?.Invoke(sender, args);
    }
}
