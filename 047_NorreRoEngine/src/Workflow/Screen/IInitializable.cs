/*
 * Gives an element cancellable asynchronous setup, and the returned task is never null.
 */
using System.Threading;
using System.Threading.Tasks;

using JetBrains.Annotations;

namespace NorreRo.Engine.Workflow.Screen
{
    public interface IInitializable
    {
        [NotNull]
        Task Initialize(CancellationToken cancellationToken);
    }
}
