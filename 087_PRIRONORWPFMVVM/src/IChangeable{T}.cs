/*
 * Typed change contract: subscribers hear before and after a value change, and SetValue takes
 * flags choosing which events to raise, optionally with a context object.
 */
using System;
using PRIRONOR.WPF.MVVM;
namespace PRIRONOR.WPF.MVVM
{
    public interface IChangeable<T> : IChangeable
    {
        event EventHandler<BeforeChangeEventArgs<T>> BeforeChange;

        event EventHandler<AfterValueChangeEventArgs<T>> AfterValueChange;

        void SetValue(T value, ValueChangeEvents eventsToRaise);

        void SetValue(T value, object changeContext, ValueChangeEvents eventsToRaise);
    }
}
