/*
 * A process-wide stack of shutdown handlers. AddHandler pushes a handler while holding a static
 * lock. The single instance subscribes one method to both AppDomain.DomainUnload and ProcessExit,
 * and that method runs every stored handler under the same lock. Because Stack enumerates last-in
 * first, handlers added later run earlier. Handlers are enumerated but not popped, so they stay in
 * the stack after they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace TormeraComponents.Vc90
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock = new object();
        /// <summary>
        /// Created during type initialization; its private constructor hooks the unload events at
        /// that point.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the delegate ahead of time so that calling it during unload does not
                // need new JIT work inside the constrained region.
                RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
            finally
            {
                // lockTaken makes sure Monitor.Exit runs only if Enter actually took the lock.
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }



        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }



        [PrePrepareMethod, SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                IEnumerator enumerator = base.GetEnumerator();
                try
                {
                    // Each handler is called with the event's own source and arguments. If both
                    // events fire, the whole stack runs again.
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current)(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }

}
