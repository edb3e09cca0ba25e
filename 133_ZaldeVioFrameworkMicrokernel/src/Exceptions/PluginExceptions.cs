using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Microkernel.Exceptions
{
    /// <summary>Creating the plugin object failed.</summary>
    [Serializable]
    public class PluginCreateException : Exception
    {
        public PluginCreateException(string plugin, Exception innerException) : base("Could not create plugin {0}.".Fmt(plugin), innerException)
        {
        }

        protected PluginCreateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>Resolving the imports of the plugin failed.</summary>
    [Serializable]
    public class PluginResolveException : Exception
    {
        public PluginResolveException(string plugin, Exception innerException) : base("Could not resolve the dependencies of plugin {0}.".Fmt(plugin), innerException)
        {
        }

        protected PluginResolveException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>The prepare step of the plugin failed.</summary>
    [Serializable]
    public class PluginPrepareException : Exception
    {
        public PluginPrepareException(string plugin, Exception innerException) : base("Could not prepare plugin {0}.".Fmt(plugin), innerException)
        {
        }

        protected PluginPrepareException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>The load step of the plugin failed.</summary>
    [Serializable]
    public class PluginLoadException : Exception
    {
        public PluginLoadException(string plugin, Exception innerException) : base("Could not load plugin {0}.".Fmt(plugin), innerException)
        {
        }

        protected PluginLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>The start step of the plugin failed.</summary>
    [Serializable]
    public class PluginStartException : Exception
    {
        public PluginStartException(string plugin, Exception innerException) : base("Could not start plugin {0}.".Fmt(plugin), innerException)
        {
        }

        protected PluginStartException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>The stop step of the plugin failed.</summary>
    [Serializable]
    public class PluginStopException : Exception
    {
        public PluginStopException(string plugin, Exception innerException) : base("Could not stop plugin {0}.".Fmt(plugin), innerException)
        {
        }

        protected PluginStopException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>Unloading the plugin failed.</summary>
    [Serializable]
    public class PluginUnloadException : Exception
    {
        public PluginUnloadException(string plugin, Exception innerException) : base("Could not unload plugin {0}.".Fmt(plugin), innerException)
        {
        }

        protected PluginUnloadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>The plugin host process could not be started or did not answer.</summary>
    [Serializable]
    public class PluginHostProcessException : Exception
    {
        public PluginHostProcessException(string message) : base(message)
        {
        }

        protected PluginHostProcessException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A task ended faulted without an exception.</summary>
    [Serializable]
    public class TaskFaultedWithoutExceptionException : Exception
    {
        public TaskFaultedWithoutExceptionException() : base("The task faulted without an exception.")
        {
        }

        protected TaskFaultedWithoutExceptionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
