using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.ServiceModel;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>Small extension methods that the kernel's classes call in this form.</summary>
    public static class MicrokernelExtensions
    {
        /// <summary>
        /// Satisfies the imports of each item from the container (the items stay as they are when
        /// there is no container) and returns the items.
        /// </summary>
        public static IEnumerable<T> Compose<T>(this IEnumerable<T> items, CompositionContainer compositionContainer)
        {
            var list = items.ToList();
            if (compositionContainer != null)
            {
                foreach (var item in list)
                {
                    compositionContainer.SatisfyImportsOnce(item);
                }
            }

            return list;
        }

        /// <summary>The extension form of <see cref="MicrokernelExtensionPriorityAttribute.OrderByPriority"/>.</summary>
        public static IMicrokernelExtension[] OrderByPriority(this IMicrokernelExtension[] extensions, bool descending = true)
        {
            return MicrokernelExtensionPriorityAttribute.OrderByPriority(extensions, descending);
        }

        public static bool IsGreaterThan(this TimeSpan value, TimeSpan other)
        {
            return value > other;
        }

        /// <summary>A communication object can still be used until it begins to close or faults.</summary>
        public static bool IsUsable(this CommunicationState state)
        {
            return state == CommunicationState.Created || state == CommunicationState.Opening || state == CommunicationState.Opened;
        }

        /// <summary>Sets a property of the object (replacing one of the same name) and returns the object.</summary>
        public static JObject With(this JObject jObject, string propertyName, JToken value)
        {
            jObject[propertyName] = value;
            return jObject;
        }
    }
}
