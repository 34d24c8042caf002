/*
 * Declares the single event through which an element reports that it changed.
 */
using System;

namespace PRIRONOR.WPF.MVVM
{
    public interface IChangeableElement
    {
        event EventHandler<ElementChangedEventArgs> ElementChanged;
    }
}
