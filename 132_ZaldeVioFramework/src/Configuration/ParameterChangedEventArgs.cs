using System;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// Non-generic class to facilitate casting for upcoming delegates.
    /// </summary>
    public abstract class ParameterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Lets handlers read the parameter without knowing its value type.
        /// </summary>
        public Parameter Parameter { get; set; }
    }

    /// <summary>
    /// The arguments describing a parameter value change.
    /// </summary>
    /// <typeparam name="TParam"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    [Serializable]
    public class ParameterChangedEventArgs<TParam, TValue> : ParameterChangedEventArgs where TParam : Parameter
    {
        /// <summary>
        /// Hides the base property; the getter casts, so it throws if the stored parameter is not a
        /// TParam.
        /// </summary>
        public new TParam Parameter
        {
            get { return (TParam) base.Parameter; }
            set { base.Parameter = value; }
        }

        public TValue OldValue { get; set; }
        public TValue NewValue { get; set; }
    }
}
