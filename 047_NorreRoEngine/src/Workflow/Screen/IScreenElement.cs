using System;
using System.Threading;
using System.Threading.Tasks;

using JetBrains.Annotations;

using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Workflow.Screen
{
    /// <summary>
    /// Disposable as well as initializable, so whoever creates an element also ends its lifetime.
    /// </summary>
    public interface IScreenElement : IValidable, IChangeableElement, IInitializable, IDisposable
    {
        /// <summary>
        /// Allow the screen to save any changes it has, and to rely to the workflow
        /// whether it's okay to proceed (such as when it tries to save and gets envelope errors)
        /// </summary>
        /// <returns>Task with result:false if there is any prohibitive reason for continuing, true if it's client save and continue</returns>
        [NotNull]
        Task<bool> Save(CancellationToken cancellationToken);

    }
}
