/*
 * Finds the methods of an extension type that are marked with WorkflowAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZaldeVio.Contracts.Workflows;

namespace ZaldeVio.Plugin.Workflows.Helper
{
    public class MethodInfoHelper
    {
        /// <summary>
        /// DeclaredOnly drops inherited methods and Instance leaves out static ones, so only public
        /// instance methods declared on the type itself qualify.
        /// </summary>
        private const BindingFlags PublicMethodsFlags =
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        public static IEnumerable<MethodInfo> GetWorkflowMethods(Type extensionType)
        {
            return extensionType.GetMethods(PublicMethodsFlags).Where(HasWorkflowAttribute).ToList();
        }

        private static bool HasWorkflowAttribute(MethodInfo methodInfo)
        {
            return methodInfo.GetCustomAttributes(typeof(WorkflowAttribute), false).Length > 0;
        }
    }
}
