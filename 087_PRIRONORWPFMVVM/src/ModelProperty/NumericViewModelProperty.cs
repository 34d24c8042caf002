/*
 * Holds a numeric value together with two step sizes, Increment and Decrement, layered over the
 * comparable base property. Each step setter ignores an unchanged value, stores the new one,
 * raises PropertyChanged under its own name and then fires its dedicated change event. The
 * constructors only pass options, which default to change tracking, and an optional initial value
 * on to the base.
 */
using System;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{   
    public class NumericViewModelProperty<T> : ComparableViewModelProperty<T>
        where T:struct,IComparable<T>
    {
        private readonly EventHandlerWeakEventSource _incrementChangedEventSource = new EventHandlerWeakEventSource();
        public event EventHandler IncrementChanged
        {
            add { _incrementChangedEventSource.Subscribe(value); }
            remove { _incrementChangedEventSource.Unsubscribe(value); }
        }

        private T _increment;
        public T Increment
        {
            get { return _increment; }
            set
            {
                // Equals boxes both struct values and compares them, so assigning the current step
                // size raises no notifications.
                if (Equals(value, _increment))
                    return;
                _increment = value;
                RaisePropertyChanged("Increment");
                // This runs after PropertyChanged, so IncrementChanged subscribers read the
                // already stored value.
                _incrementChangedEventSource.Raise(this, new EventArgs());
            }
        }

        private readonly EventHandlerWeakEventSource _decrementChangedEventSource = new EventHandlerWeakEventSource();
        public event EventHandler DecrementChanged
        {
            add { _decrementChangedEventSource.Subscribe(value); }
            remove { _decrementChangedEventSource.Unsubscribe(value); }
        }

        private T _decrement;
        public T Decrement
        {
            get { return _decrement; }
            set
            {
                if (Equals(value, _decrement))
                    return;
                _decrement = value;
                RaisePropertyChanged("Decrement");
                // Same order as Increment: the value is stored, then PropertyChanged is raised,
                // then DecrementChanged.
                _decrementChangedEventSource.Raise(this, new EventArgs());
            }
        }

        public NumericViewModelProperty(ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges)
            : base(options)
        {
        }

        public NumericViewModelProperty(T initialValue, ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges)
            : base(initialValue, options)
        {
        }
    }
}
