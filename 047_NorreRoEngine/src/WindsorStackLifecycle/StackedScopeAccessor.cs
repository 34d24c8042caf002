/*
 * Windsor scope accessor backed by one static stack of lifetime scopes, shared by all instances
 * and threads. StartScope pushes a new scope and returns its id, and GetScope hands Windsor the
 * topmost scope for scoped components. ReleaseScope disposes the top scope only when the id
 * matches. Disposing any accessor instance empties the stack, disposing each scope, and nulls the
 * lock. After that, starting or reading scopes throws ObjectDisposedException and releasing does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Castle.MicroKernel;
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Lifestyle.Scoped;

namespace NorreRo.Engine.WindsorStackLifecycle
{
    public sealed class StackedScopeAccessor : IScopeAccessor
    {
        /// <summary>
        /// Nesting follows stack order: with scopes A then B started, GetScope returns B until B is
        /// released, and then A.
        /// </summary>
        private static readonly Stack<LifetimeScopeInfo> LifetimeScopesStack = new Stack<LifetimeScopeInfo>();
        private static ReaderWriterLockSlim ScopesLock = new ReaderWriterLockSlim();

        public static Guid StartScope()
        {
            if (ScopesLock == null)
                throw new ObjectDisposedException(nameof(StackedScopeAccessor));

            ScopesLock.EnterWriteLock();

            try
            {
                var newScope = new LifetimeScopeInfo();
                LifetimeScopesStack.Push(newScope);
                return newScope.ScopeId;
            }
            finally
            {
                ScopesLock.ExitWriteLock();
            }
        }

        public static void ReleaseScope(Guid scopId)
        {
            if (ScopesLock == null)
                return;
            
            ScopesLock.EnterWriteLock();

            try
            {
                // Pop throws InvalidOperationException when no scope is open.
                var currentScope = LifetimeScopesStack.Pop();

                // A non-top id leaves the stack unchanged and disposes nothing, so releasing A
                // while B is still open has no effect.
                if (currentScope.ScopeId != scopId)
                {
                    LifetimeScopesStack.Push(currentScope);
                    return;
                }

                currentScope.Dispose();
            }
            finally
            {
                ScopesLock.ExitWriteLock();
            }
        }

        public ILifetimeScope GetScope(CreationContext context)
        {
            if (ScopesLock == null)
                throw new ObjectDisposedException(nameof(StackedScopeAccessor));

            // Scoped components resolved before any StartScope call fail here.
            if (LifetimeScopesStack.Count == 0)
                throw new InvalidOperationException("No stack scope open yet!");

            ScopesLock.EnterReadLock();

            try
            {
                return LifetimeScopesStack.Peek().LifetimeScope;
            }
            finally
            {
                ScopesLock.ExitReadLock();
            }
        }

        public void Dispose()
        {
            if (ScopesLock == null)
                return;

            // Scopes are disposed from the most recent down to the oldest.
            while (LifetimeScopesStack.Count > 0)
            {
                var scope = LifetimeScopesStack.Pop();
                scope.Dispose();
            }

            ScopesLock.Dispose();
            ScopesLock = null;

            GC.SuppressFinalize(this);
        }

        private class LifetimeScopeInfo : IDisposable
        {
            public Guid ScopeId { get; }
            public DefaultLifetimeScope LifetimeScope { get; }

            public LifetimeScopeInfo()
            {
                ScopeId = Guid.NewGuid();
                LifetimeScope = new DefaultLifetimeScope();
            }

            public void Dispose()
            {
                LifetimeScope.Dispose();
                GC.SuppressFinalize(this);
            }
        }
    }
}
