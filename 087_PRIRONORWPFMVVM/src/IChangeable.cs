/*
 * Adds to element change notification an event raised after a change.
 */
using System;

namespace PRIRONOR.WPF.MVVM
{
    public interface IChangeable : IChangeableElement
    {
        event EventHandler<AfterChangeEventArgs> AfterChange;
    }
}
