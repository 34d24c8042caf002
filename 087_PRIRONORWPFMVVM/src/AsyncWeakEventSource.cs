/*
 * Lets async handlers subscribe without the source keeping their targets alive. Each entry of a
 * subscribed delegate is stored as a weak reference to its target plus its method, and it is
 * called through a compiled open delegate cached per method. RaiseAsync first drops entries whose
 * target has been collected, then starts every remaining handler and returns one task that
 * completes when all of their tasks complete. Subscribe, Unsubscribe, the + and - operators and
 * RaiseAsync all synchronize by locking the handler list itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace PRIRONOR.WPF.MVVM
{
    public class AsyncWeakEventSource<TEventArgs> where TEventArgs : EventArgs
    {
        /// <summary>
        /// Holds one entry per invocation-list entry, duplicates included; any access locks on this
        /// list.
        /// </summary>
        private readonly List<WeakAsyncDelegate> _handlers;
        public AsyncWeakEventSource()
        {
            _handlers = new List<WeakAsyncDelegate>();
        }

        public Task RaiseAsync(object sender, TEventArgs e)
        {
            lock (_handlers)
            {
                // Pruning happens before invocation; a target collected after this check is caught
                // by InvokeAsync, which yields a completed task.
                _handlers.RemoveAll(h => !h.IsLive());
                // Task.WhenAll enumerates its argument at once, so each handler runs up to its
                // first await while the lock is still held. The async lambda captures an exception
                // thrown by a handler into its task, so it surfaces through the returned task.
                return Task.WhenAll(_handlers.ToList().Select(async h => await h.InvokeAsync(sender, e)));
            }
        }

        /// <summary>
        /// Returns the same instance, so `source += handler` leaves the field pointing at the
        /// existing source.
        /// </summary>
        public static AsyncWeakEventSource<TEventArgs> operator +(AsyncWeakEventSource<TEventArgs> e, AsyncEventHandler handler)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            e.Subscribe(handler);
            return e;
        }

        public static AsyncWeakEventSource<TEventArgs> operator -(AsyncWeakEventSource<TEventArgs> e, AsyncEventHandler handler)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            e.Unsubscribe(handler);
            return e;
        }

        public void Subscribe(AsyncEventHandler handler)
        {
            // Wrappers are built outside the lock; a method whose return type is not exactly Task
            // makes the constructor throw before anything is added.
            var handlers = handler.GetInvocationList().Select(d => new WeakAsyncDelegate(d)).ToList();
            lock (_handlers)
            {
                _handlers.AddRange(handlers);
            }
        }

        public void Unsubscribe(AsyncEventHandler handler)
        {
            lock (_handlers)
            {
                // Removes only the first entry with the same target and method, so a handler
                // subscribed twice needs two calls. For a multicast argument, Target and Method
                // are those of its last entry.
                var index = _handlers.FindIndex(h => h.IsMatch(handler));
                if (index >= 0)
                {
                    _handlers.RemoveAt(index);
                }
            }
        }

        public delegate Task AsyncEventHandler(object sender, TEventArgs e);

        private class WeakAsyncDelegate
        {
            private delegate Task OpenEventHandler(object target, object sender, TEventArgs e);

            /// <summary>
            /// Static, so it is shared by every wrapper for the same TEventArgs, and each method's
            /// expression is normally compiled once.
            /// </summary>
            private static readonly ConcurrentDictionary<MethodInfo, OpenEventHandler> OpenHandlerCache = new ConcurrentDictionary<MethodInfo, OpenEventHandler>();

            /// <summary>
            /// Builds (target, sender, e) =&gt; ((DeclaringType)target).Method(sender, e); for a
            /// static method the call ignores target.
            /// </summary>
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

            public WeakAsyncDelegate(Delegate handler)
            {
                if (handler.Method.ReturnType != typeof(Task))
                    throw new NotSupportedException();

                _weakTarget = handler.Target != null ? new WeakReference(handler.Target) : null;
                _method = handler.Method;
                _openHandler = OpenHandlerCache.GetOrAdd(_method, CreateOpenHandler);
            }

            /// <summary>
            /// A static handler has no weak reference and is always called; a collected target
            /// skips the call.
            /// </summary>
            public Task InvokeAsync(object sender, TEventArgs e)
            {
                object target = null;

                if (_weakTarget != null)
                {
                    target = _weakTarget.Target;
                    if (target == null)
                        return Task.CompletedTask;
                }

                return _openHandler(target, sender, e);
            }

            public bool IsLive()
            {
                return _weakTarget == null || _weakTarget.IsAlive;
            }

            public bool IsMatch(AsyncEventHandler handler)
            {
                return handler.Target == _weakTarget?.Target && handler.GetMethodInfo().Equals(_method);
            }
        }
    }
}
