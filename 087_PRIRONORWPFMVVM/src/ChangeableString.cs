/*
 * Provides strings that bindings can watch. ChangeableString<TChangeable> recomputes Value from a
 * source object on every read. After each change that source reports, it raises PropertyChanged
 * for Value, then AfterChange and ElementChanged, all through weak event sources.
 * NonChangeableString holds a fixed value and ignores subscriptions. The static ChangeableString
 * class chooses between the two and checks the arguments. Both types compare case-insensitively
 * against a plain string, but ordinally against an instance of their own kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PRIRONOR.WPF.MVVM
{
    public sealed class ChangeableString<TChangeable> : IChangeableString where TChangeable : IChangeable
    {
        private readonly TChangeable _changeSource;
        private readonly Func<TChangeable, string> _valueSource;
        private readonly PropertyChangedWeakEventSource _propertyChangedEventSource = new PropertyChangedWeakEventSource();
        private readonly WeakEventSource<AfterChangeEventArgs> _afterChangeEventSource = new WeakEventSource<AfterChangeEventArgs>();
        private readonly WeakEventSource<ElementChangedEventArgs> _elementChangedEventSource = new WeakEventSource<ElementChangedEventArgs>();

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChangedEventSource.Subscribe(value);
            remove => _propertyChangedEventSource.Unsubscribe(value);
        }

        public event EventHandler<AfterChangeEventArgs> AfterChange
        {
            add => _afterChangeEventSource.Subscribe(value);
            remove => _afterChangeEventSource.Unsubscribe(value);
        }

        public event EventHandler<ElementChangedEventArgs> ElementChanged
        {
            add => _elementChangedEventSource.Subscribe(value);
            remove => _elementChangedEventSource.Unsubscribe(value);
        }

        /// <summary>
        /// Not cached: each read calls the provider, so the result follows the source's current
        /// state.
        /// </summary>
        public string Value => _valueSource.Invoke(_changeSource);

        internal ChangeableString(TChangeable changeSource, Func<TChangeable, string> valueSource)
        {
            _changeSource = changeSource;
            _valueSource = valueSource;

            // The factory already rejects a null source; with direct internal construction and a
            // null source, no subscription is made and the events never fire.
            if (!ReferenceEquals(_changeSource, null))
            {
                // The three events fire in this order, with this instance as sender; AfterChange
                // passes the source's arguments on unchanged. ElementChanged lists the source
                // first and this instance second. If the sender is not an IChangeable, the cast
                // gives null and the args constructor throws ArgumentNullException.
                _changeSource.AfterChange += (sender, args) =>
                {
                    _propertyChangedEventSource.Raise(this, new PropertyChangedEventArgs(nameof(Value)));
                    _afterChangeEventSource.Raise(this, args);
                    _elementChangedEventSource.Raise(this, new ElementChangedEventArgs(sender as IChangeable).IncludeElements(this));
                };
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison of current values, so instances over different
        /// sources are equal while their values match.
        /// </summary>
        private bool Equals(ChangeableString<TChangeable> other)
        {
            return EqualityComparer<string>.Default.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is ChangeableString<TChangeable> && Equals((ChangeableString<TChangeable>)obj);
        }

        /// <summary>
        /// Computed from the current Value, giving 0 for null, so the hash changes whenever the
        /// source's value changes.
        /// </summary>
        public override int GetHashCode()
        {
            return EqualityComparer<string>.Default.GetHashCode(Value);
        }

        /// <summary>
        /// Ignores case using the invariant culture. A Value of "ABC" equals "abc" here, while
        /// Equals(object) between two instances holding those values returns false.
        /// </summary>
        public bool Equals(string other)
        {
            return string.Equals(Value, other, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Calls the static object.Equals, which handles null operands before reaching the
        /// override.
        /// </summary>
        public static bool operator ==(ChangeableString<TChangeable> left, ChangeableString<TChangeable> right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ChangeableString<TChangeable> left, ChangeableString<TChangeable> right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public class NonChangeableString : IChangeableString
    {
        /// <summary>
        /// The value never changes, so handlers are discarded and no event is ever raised.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<AfterChangeEventArgs> AfterChange
        {
            add { }
            remove { }
        }

        public event EventHandler<ElementChangedEventArgs> ElementChanged
        {
            add { }
            remove { }
        }

        public string Value { get; }

        public NonChangeableString(string value)
        {
            Value = value;
        }

        protected bool Equals(NonChangeableString other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a derived instance never equals a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((NonChangeableString)obj);
        }

        public override int GetHashCode()
        {
            return (Value != null ? Value.GetHashCode() : 0);
        }

        public bool Equals(string other)
        {
            return string.Equals(Value, other, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool operator ==(NonChangeableString left, NonChangeableString right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(NonChangeableString left, NonChangeableString right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Lets a string be used where a NonChangeableString is expected; a null string gives an
        /// instance whose Value is null.
        /// </summary>
        public static implicit operator NonChangeableString(string value)
        {
            return new NonChangeableString(value);
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public static class ChangeableString
    {
        public static IChangeableString Create<TChangeable>(TChangeable changeable, Func<TChangeable, string> provider) where TChangeable : IChangeable
        {
            if (changeable == null)
                throw new ArgumentNullException(nameof(changeable));

            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            return new ChangeableString<TChangeable>(changeable, provider);
        }

        /// <summary>
        /// No null check: a null value yields an instance with a null Value.
        /// </summary>
        public static IChangeableString Create(string value)
        {
            return new NonChangeableString(value);
        }
    }
}
