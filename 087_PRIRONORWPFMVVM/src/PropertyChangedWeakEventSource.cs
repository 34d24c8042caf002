/*
 * Raises PropertyChanged without keeping subscribers alive, and backs the PropertyChanged event of
 * ChangeableString<TChangeable>. Each invocation-list entry is kept as a weak reference to its
 * target plus its method, and it is called through an expression compiled per method and cached.
 * Raise calls every stored handler under the lock and prunes the entries whose target it found
 * collected. Subscribe and Unsubscribe take the same lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace PRIRONOR.WPF.MVVM
{
    public class PropertyChangedWeakEventSource
    {
        private readonly List<PropertyChangedWeakDelegate> _handlers;

        public PropertyChangedWeakEventSource()
        {
            _handlers = new List<PropertyChangedWeakDelegate>();
        }

        public void Raise(object sender, PropertyChangedEventArgs e)
        {
            lock (_handlers)
            {
                // Handlers are invoked from a snapshot under the lock. Invoke returns false for a
                // collected target, and that entry is removed afterwards.
                var dead = _handlers.ToArray().Where(h => !h.Invoke(sender, e)).ToList();
                // dead.Contains compares by reference, so only the collected entries found in this
                // pass are removed. A handler that throws leaves Raise before this point, and
                // nothing is pruned.
                if (dead.Count > 0)
                {
                    _handlers.RemoveAll(dead.Contains);
                }
            }
        }

        public void Subscribe(PropertyChangedEventHandler handler)
        {
            // A combined delegate is split, so each entry is weakly referenced and pruned on its
            // own.
            var handlers = handler.GetInvocationList().OfType<PropertyChangedEventHandler>().Select(d => new PropertyChangedWeakDelegate(d)).ToList();
            lock (_handlers)
            {
                _handlers.AddRange(handlers);
            }
        }

        public void Unsubscribe(PropertyChangedEventHandler handler)
        {
            lock (_handlers)
            {
                // Removes at most one matching entry; a handler added twice stays subscribed once
                // after a single call.
                var index = _handlers.FindIndex(h => h.IsMatch(handler));
                if (index >= 0)
                {
                    _handlers.RemoveAt(index);
                }
            }
        }

        private class PropertyChangedWeakDelegate
        {
            private delegate void OpenEventHandler(object target, object sender, PropertyChangedEventArgs e);

            /// <summary>
            /// Static cache shared by all wrappers, so subscribing the same method for many targets
            /// normally compiles its call once.
            /// </summary>
            private static readonly ConcurrentDictionary<MethodInfo, OpenEventHandler> OpenHandlerCache = new ConcurrentDictionary<MethodInfo, OpenEventHandler>();

            private static OpenEventHandler CreateOpenHandler(MethodInfo method)
            {
                var targetParameter = Expression.Parameter(typeof(object), "target");
                var senderParameter = Expression.Parameter(typeof(object), "sender");
                var argsParameter = Expression.Parameter(typeof(PropertyChangedEventArgs), "e");

                if (method.IsStatic)
                    return Expression.Lambda<OpenEventHandler>(Expression.Call(method, senderParameter, argsParameter), targetParameter, senderParameter, argsParameter).Compile();

                if (method.DeclaringType == null)
                    throw new InvalidOperationException();

                return Expression.Lambda<OpenEventHandler>(Expression.Call(Expression.Convert(targetParameter, method.DeclaringType), method, senderParameter, argsParameter), targetParameter, senderParameter, argsParameter).Compile();
            }


            private readonly WeakReference _weakTarget;
            private readonly MethodInfo _method;
            private readonly OpenEventHandler _openHandler;

            /// <summary>
            /// No return-type check is made here.
            /// </summary>
            public PropertyChangedWeakDelegate(PropertyChangedEventHandler handler)
            {
                _weakTarget = handler.Target != null ? new WeakReference(handler.Target) : null;
                _method = handler.GetMethodInfo();
                _openHandler = OpenHandlerCache.GetOrAdd(_method, CreateOpenHandler);
            }

            /// <summary>
            /// Returns false only when a target existed and has been collected; a static handler is
            /// always called and returns true.
            /// </summary>
            public bool Invoke(object sender, PropertyChangedEventArgs e)
            {
                object target = null;

                if (_weakTarget != null)
                {
                    target = _weakTarget.Target;
                    if (target == null) return false;
                }

                _openHandler(target, sender, e);
                return true;
            }

            public bool IsMatch(PropertyChangedEventHandler handler)
            {
                // Targets are compared by reference. After collection the stored target reads
                // null, so no handler with a target can match this entry.
                return handler.Target == _weakTarget?.Target && handler.GetMethodInfo().Equals(_method);
            }
        }
    }
}
