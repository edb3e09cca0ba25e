/*
 * Mutable runtime record of one plugin: its id, descriptor, context, host domain, loader, state,
 * crash count and quarantine flag. The state setter keeps a Repairing instance from leaving that
 * state except to Zombie. A transition flag drives an event, so callers can block in
 * WaitPendingTransition until a state change ends.
 */
using System;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    public class PluginInstance {
        /// <summary>
        /// Created signalled, so waiting before any transition returns at once.
        /// </summary>
        private readonly ManualResetEvent _transitioningEvent = new ManualResetEvent(true);
        private bool _isTransitioningState;
        private PluginState _state;

        public PluginInstance(PluginDescriptor descriptor, PluginContext context, IAppDomainWrapper domain = null) {
            // Each instance gets a fresh id, so two instances of the same descriptor can be told
            // apart.
            Id = Guid.NewGuid();
            Descriptor = descriptor;
            Context = context;
            State = PluginState.Uncreated;
            Domain = domain;
        }

        public Guid Id { get; private set; }

        public PluginDescriptor Descriptor { get; private set; }

        public PluginContext Context { get; private set; }

        public IAppDomainWrapper Domain { get; set; }

        public IPlugin Plugin { get; set; }

        public PluginState State {
            get { return _state; }
            set {
                // While Repairing, any value other than Zombie is silently dropped; for example,
                // setting Started leaves the state at Repairing, while setting Zombie goes
                // through.
                if (!(_state == PluginState.Repairing && value != PluginState.Zombie)) {
                    _state = value;
                }
            }
        }

        public bool IsTransitioningState {
            get { return _isTransitioningState; }
            set {
                // Setting true resets the event so WaitPendingTransition blocks; setting false
                // sets it and releases all waiters.
                _isTransitioningState = value;
                if (value) {
                    _transitioningEvent.Reset();
                } else {
                    _transitioningEvent.Set();
                }
            }
        }

        public int CrashCount { get; set; }

        public IPluginLoader Loader { get; set; }

        public string WebHostPath { get; set; }

        /// <summary>Under Mono, the port of the plugin's own web host (0: it shares the kernel's port).</summary>
        public int WebHostPort { get; set; }

        public bool IsInQuarantine { get; set; }

        public void WaitPendingTransition() {
            _transitioningEvent.WaitOne();
        }
    }
}
