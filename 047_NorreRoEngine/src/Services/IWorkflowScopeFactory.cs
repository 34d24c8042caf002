/*
 * Creates a container scope and returns it as an IDisposable.
 */
using System;

namespace NorreRo.Engine.Services
{
    public interface IWorkflowScopeFactory
    {
        IDisposable CreateContainerScope();
    }
}
