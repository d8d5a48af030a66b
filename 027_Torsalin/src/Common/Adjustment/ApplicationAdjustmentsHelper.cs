using System;
using System.Collections.Concurrent;

namespace Torsalin.Common.Adjustment
{
    /// <summary>
    /// Callbacks kept under a notification key; an adjustment model sets one to hear that its settings changed.
    /// </summary>
    public static class ApplicationAdjustmentsHelper
    {
        private static readonly ConcurrentDictionary<string, Action> notifiers = new ConcurrentDictionary<string, Action>();

        /// <summary>
        /// Sets the callback for the key; a later call with the same key replaces it (the newest model instance is told).
        /// </summary>
        public static void SetNotifier(string key, Action notifier)
        {
            notifiers[key] = notifier;
        }

        /// <summary>
        /// Runs the callback set for the key, if any.
        /// </summary>
        public static void Notify(string key)
        {
            Action notifier;
            if (notifiers.TryGetValue(key, out notifier))
                notifier();
        }
    }
}
