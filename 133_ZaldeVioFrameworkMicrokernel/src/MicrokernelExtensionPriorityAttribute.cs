/*
 * Marks a microkernel extension class with a priority from 0 to 100 and orders extensions by it.
 * Extensions carrying the attribute are sorted by priority. Unmarked ones keep their input order
 * and go last when sorting descending, or first when sorting ascending.
 */
using System;
using System.Linq;

namespace ZaldeVio.Framework.Microkernel
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class MicrokernelExtensionPriorityAttribute : Attribute
    {
        private readonly int _priority;

        public int Priority => _priority;

        public MicrokernelExtensionPriorityAttribute(int priority = 0)
        {
            if (priority < 0 || priority > 100)
            {
                throw new ArgumentOutOfRangeException("priority", "Parameter should be between 0 or 100.");
            }

            _priority = priority;
        }

        /// <summary>
        /// Example with descending: A(10), B(none), C(50) gives C, A, B. Ascending gives B, A, C.
        /// Union drops repeated instances from the result.
        /// </summary>
        public static IMicrokernelExtension[] OrderByPriority(IMicrokernelExtension[] extensions, bool descending = true)
        {
            //Extract Priority-annotated extensions
            Func<IMicrokernelExtension, int> getPriority =
                extension =>
                    extension.GetType()
                        .GetCustomAttributes(typeof(MicrokernelExtensionPriorityAttribute), false)
                        .OfType<MicrokernelExtensionPriorityAttribute>()
                        .Single()
                        .Priority;

            var extensionsWithPriority =
                extensions.Where(
                    extension =>
                        extension.GetType().GetCustomAttributes(typeof(MicrokernelExtensionPriorityAttribute), false).Any())
                    .ToArray();

            var unprioritized = extensions.Except(extensionsWithPriority);

            //Scatter it if indicated and mix with those that don't have priority
            return
                (descending ?
                    extensionsWithPriority.OrderByDescending(getPriority).Union(unprioritized) :
                    unprioritized.Union(extensionsWithPriority.OrderBy(getPriority))).ToArray();
        }
    }
}
