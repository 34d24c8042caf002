using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace PRIRONOR.WPF.MVVM
{
    /// <summary>
    /// Holds EventHandler&lt;TEventArgs&gt; subscribers weakly, so subscribing does not keep them
    /// alive.
    /// </summary>
    public class WeakEventSource<TEventArgs>
    {
        private readonly List<WeakDelegate> _handlers;

        public WeakEventSource()
        {
            _handlers = new List<WeakDelegate>();
        }

        public void Raise(object sender, TEventArgs e)
        {
            lock (_handlers)
            {
                // Handlers are invoked from a snapshot. Invoke returns false for a collected
                // target, and that entry is removed afterwards.
                var dead = _handlers.ToArray().Where(h => !h.Invoke(sender, e)).ToList();
                if (dead.Count > 0)
                {
                    _handlers.RemoveAll(dead.Contains);
                }
            }
        }

        public void Subscribe(EventHandler<TEventArgs> handler)
        {
            // Each part of a multicast handler is held weakly on its own.
            var handlers = handler.GetInvocationList().OfType<EventHandler<TEventArgs>>().Select(d => new WeakDelegate(d)).ToList();
            lock (_handlers)
            {
                _handlers.AddRange(handlers);
            }
        }

        public void Unsubscribe(EventHandler<TEventArgs> handler)
        {
            lock (_handlers)
            {
                // Only the first matching entry is removed.
                var index = _handlers.FindIndex(h => h.IsMatch(handler));
                if (index >= 0)
                {
                    _handlers.RemoveAt(index);
                }
            }
        }

        private class WeakDelegate
        {
            private delegate void OpenEventHandler(object target, object sender, TEventArgs e);

            /// <summary>
            /// One compiled caller per method, taking the target as an argument, so the target
            /// itself is only weakly referenced.
            /// </summary>
            private static readonly ConcurrentDictionary<MethodInfo, OpenEventHandler> OpenHandlerCache = new ConcurrentDictionary<MethodInfo, OpenEventHandler>();

            private static OpenEventHandler CreateOpenHandler(MethodInfo method)
            {
                var targetParameter = Expression.Parameter(typeof(object), "target");
                var senderParameter = Expression.Parameter(typeof(object), "sender");
                var argsParameter = Expression.Parameter(typeof(TEventArgs), "e");

                if (method.IsStatic)
                    return Expression.Lambda<OpenEventHandler>(Expression.Call(method, senderParameter, argsParameter), targetParameter, senderParameter, argsParameter).Compile();

                if (method.DeclaringType == null)
                    throw new InvalidOperationException();

                return Expression.Lambda<OpenEventHandler>(Expression.Call(Expression.Convert(targetParameter, method.DeclaringType), method, senderParameter, argsParameter), targetParameter, senderParameter, argsParameter).Compile();
            }

            private readonly WeakReference _weakTarget;
            private readonly MethodInfo _method;
            private readonly OpenEventHandler _openHandler;

            public WeakDelegate(EventHandler<TEventArgs> handler)
            {
                _weakTarget = handler.Target != null ? new WeakReference(handler.Target) : null;
                _method = handler.GetMethodInfo();
                _openHandler = OpenHandlerCache.GetOrAdd(_method, CreateOpenHandler);
            }

            public bool Invoke(object sender, TEventArgs e)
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

            public bool IsMatch(EventHandler<TEventArgs> handler)
            {
                return handler.Target == _weakTarget?.Target && handler.GetMethodInfo().Equals(_method);
            }
        }
    }
}
