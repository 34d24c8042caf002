/*
 * Declares a cancellable asynchronous restart for a screen element in two forms: one takes a
 * non-null context of type T, and the other takes no context.
 */
using System.Threading;
using System.Threading.Tasks;

using JetBrains.Annotations;

using PRIRONOR.WPF.MVVM;

using NorreRo.Engine.Utilities;

namespace NorreRo.Engine.Workflow.Screen
{
    public interface IRestartableScreenElement<T>
    {
        [ItemNotNull]
        Task Restart([NotNull]T context, CancellationToken cancellationToken);
    }

    public interface IRestartableScreenElement
    {
        [ItemNotNull]
        Task Restart(CancellationToken cancellationToken);
    }
}
