/*
 * Three severities numbered 0 to 2; Warn is an alias for Warning.
 */
namespace ZaldeVio.Framework.EventPublishing
{
    using System;

    [Serializable]
    public enum EventSeverity
    {
        Information,

        Warning,

        Critical,

        Warn = Warning
    }
}
