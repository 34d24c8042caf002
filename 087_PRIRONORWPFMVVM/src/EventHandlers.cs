/*
 * Defines the argument types for change, element and status notifications.
 * BeforeChangeEventArgs<T> is mutable, so a handler can cancel the pending value or replace it.
 * The after-change types carry an optional context object. Each of the three element-list types
 * starts with one required element and grows through IncludeElements, which skips nulls and
 * returns the same instance for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.WPF.MVVM
{
    public class BeforeChangeEventArgs<T> : EventArgs
    {
        public T NewValue { get; private set; }
        public object ChangeContext { get; }
        public bool CancelChange { get; set; }

        public BeforeChangeEventArgs(T newValue, object changeContext = null)
        {
            NewValue = newValue;
            ChangeContext = changeContext;
        }

        /// <summary>
        /// NewValue's setter is private, so this is the only way to replace the value after
        /// construction.
        /// </summary>
        public void OverrideNewValue(T newValue)
        {
            NewValue = newValue;
        }
    }

    public class AfterChangeEventArgs : EventArgs
    {
        public object ChangeContext { get; }
        /// <summary>
        /// Shared instance whose ChangeContext is null.
        /// </summary>
        public static readonly AfterChangeEventArgs EmptyAfterChange = new AfterChangeEventArgs();

        public AfterChangeEventArgs() { }

        public AfterChangeEventArgs(object changeContext)
        {
            ChangeContext = changeContext;
        }
    }

    public class AfterValueChangeEventArgs<T> : AfterChangeEventArgs
    {
        public T Value { get; }

        public AfterValueChangeEventArgs(T value, object changeContext = null) : base(changeContext)
        {
            Value = value;
        }
    }

    public class ElementChangedEventArgs
    {
        /// <summary>
        /// Exposes the backing list itself, so elements added later by IncludeElements also appear
        /// in a reference taken earlier.
        /// </summary>
        public IReadOnlyCollection<IChangeableElement> Elements => _elements;
        private readonly List<IChangeableElement> _elements = new List<IChangeableElement>();

        public ElementChangedEventArgs(IChangeableElement value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            _elements.Add(value);
        }

        /// <summary>
        /// Duplicates are kept: new ElementChangedEventArgs(a).IncludeElements(a, null) holds two
        /// entries, both a. Passing a null array explicitly makes Where throw
        /// ArgumentNullException.
        /// </summary>
        public ElementChangedEventArgs IncludeElements(params IChangeableElement[] elements)
        {
            _elements.AddRange(elements.Where(e => e != null));
            return this;
        }
    }

    public class NotificationElementStatusChangedEventArgs
    {
        public IReadOnlyCollection<INotifiable> Elements => _elements;
        private readonly List<INotifiable> _elements = new List<INotifiable>();

        public NotificationElementStatusChangedEventArgs(INotifiable value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            _elements.Add(value);
        }

        /// <summary>
        /// Same rules as ElementChangedEventArgs.IncludeElements: nulls are skipped, duplicates are
        /// kept and the same instance is returned.
        /// </summary>
        public NotificationElementStatusChangedEventArgs IncludeElements(params INotifiable[] elements)
        {
            _elements.AddRange(elements.Where(e => e != null));
            return this;
        }
    }

    public class ValidationElementStatusChangedEventArgs
    {
        public IReadOnlyCollection<IValidable> Elements => _elements;
        private readonly List<IValidable> _elements = new List<IValidable>();

        public ValidationElementStatusChangedEventArgs(IValidable value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            _elements.Add(value);
        }

        /// <summary>
        /// Skips nulls, keeps duplicates and returns this instance.
        /// </summary>
        public ValidationElementStatusChangedEventArgs IncludeElements(params IValidable[] elements)
        {
            _elements.AddRange(elements.Where(e => e != null));
            return this;
        }
    }
}
