using System;

using JetBrains.Annotations;

using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Workflow.Screen
{
    /// <summary>
    /// Screen that can be made read only, or not. The main use for this type
    /// of screen element is to display an element before other tasks
    /// such as imports via raptor certificate are completed.
    /// </summary>
    /// <remarks>Especially used in the header and navigation elements</remarks>
    public interface IReadOnlyScreenElement : IScreenElement, IValidable, IChangeableElement, IInitializable, IDisposable
    {
        /// <summary>
        /// Can be called again with false to make the element editable, not only to lock it.
        /// </summary>
        void SetReadOnly(bool value);
    }
}
