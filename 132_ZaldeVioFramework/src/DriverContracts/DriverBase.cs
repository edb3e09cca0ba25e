namespace ZaldeVio.Framework.DriverContracts
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Base of the device drivers: keeps the parameters the microkernel configures the driver
    /// with (names ignore case, as in the topology) and does nothing on open, claim, release and
    /// dispose unless a driver overrides them.
    /// </summary>
    public abstract class DriverBase : IDriver
    {
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public IDictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        public virtual void Configure(IDictionary<string, string> parameters)
        {
            _parameters.Clear();
            if (parameters == null)
                return;
            foreach (var pair in parameters)
                _parameters[pair.Key] = pair.Value;
        }

        public virtual void OpenDevice()
        {
        }

        public virtual void Claim()
        {
        }

        public virtual void Release()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
