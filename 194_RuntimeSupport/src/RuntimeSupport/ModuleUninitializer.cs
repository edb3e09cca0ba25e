using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;

namespace RuntimeSupport
{
   /// <summary>
   /// Runs registered handlers once on domain unload or process exit; being a Stack, the last
   /// handler added runs first.
   /// </summary>
   internal class ModuleUninitializer : Stack
   {
      /// <summary>
      /// Serializes adding handlers with running them, so no handler is pushed while the stack is
      /// being walked.
      /// </summary>
      static Object _lock;

      internal static ModuleUninitializer _ModuleUninitializer;
   
      [SecurityCritical]
      static ModuleUninitializer()
      {
         _lock = new object();
         // Created once per domain by the static constructor, which hooks the events in the
         // private constructor.
         _ModuleUninitializer = new ModuleUninitializer();
      }
   
      [SecuritySafeCritical]
      private ModuleUninitializer()
      {
         EventHandler handler = new EventHandler(SingletonDomainUnload);
         AppDomain.CurrentDomain.DomainUnload += handler;
         // The same handler serves both events; with no guard, handlers run again if both events
         // fire.
         AppDomain.CurrentDomain.ProcessExit += handler;
      }
   
      [SecurityCritical]
      [PrePrepareMethod]
      private void SingletonDomainUnload(object source, EventArgs arguments)
      {
         lock (_lock)
         {
            foreach (EventHandler handler in this)
            {
               handler(source, arguments); //This will do the actual uninit operation
            }
         }
      }
   
      [SecuritySafeCritical]
      internal void AddHandler(EventHandler handler)
      {
         // EventHandler objects are normally prepared when they are fired
         // but the uninit method is not normally fired until domain unload.
         // Since adding a handler to the stack does not cause them to be fired,
         // we need to prepare them as soon as they are added.
         lock (_lock)
         {
            // Preparing at add time means running the handler during unload needs no further
            // just-in-time compilation.
            RuntimeHelpers.PrepareDelegate(handler);
            Push(handler);
         }
      }
   }
}
