using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// A view-model property whose value comes from a function or a constant. It keeps the
    /// validation and notification behaviour of ViewModelProperty, tracks no changes and ignores
    /// assignments; the function is read again on Refresh, by hand or after a change of a refresh
    /// trigger source.
    /// </summary>
    public class ReadOnlyViewModelProperty<T> : ViewModelProperty<T>, IReadonlyViewModelProperty<T>
    {
        private readonly Func<T> _valueFunc;

        /// <summary>
        /// Refresh trigger sources, keyed by reference like the validation trigger sources.
        /// </summary>
        private readonly Dictionary<IChangeable, IChangeable> _afterChangeRefreshObjects = new Dictionary<IChangeable, IChangeable>(ReferenceEqualityComparer.Instance);

        private bool _disposed;

        public ReadOnlyViewModelProperty(Func<T> valueFunc) : base(ViewModelPropertyOptions.None)
        {
            _valueFunc = valueFunc ?? throw new ArgumentNullException(nameof(valueFunc));
            IsReadonly = true;
            Refresh();
        }

        public ReadOnlyViewModelProperty(T constantValue) : base(constantValue, ViewModelPropertyOptions.None)
        {
            IsReadonly = true;
        }

        /// <summary>
        /// Reads the function again and stores its result with all change events. A constant
        /// value has nothing to read again.
        /// </summary>
        public void Refresh()
        {
            if (_valueFunc == null)
            {
                return;
            }

            SetValue(_valueFunc(), ValueChangeEvents.All);
        }

        public void AddRefreshTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                throw new ArgumentNullException(nameof(changeable));
            }

            if (_afterChangeRefreshObjects.ContainsKey(changeable))
            {
                return;
            }

            changeable.AfterChange += Changeable_RefreshAfterChange;

            _afterChangeRefreshObjects.Add(changeable, changeable);
        }

        public void RemoveRefreshTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                throw new ArgumentNullException(nameof(changeable));
            }

            if (!_afterChangeRefreshObjects.ContainsKey(changeable))
            {
                return;
            }

            changeable.AfterChange -= Changeable_RefreshAfterChange;

            _afterChangeRefreshObjects.Remove(changeable);
        }

        public IRefreshable RefreshAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var changeable in changeables)
            {
                if (!HasRefreshTriggerSource(changeable))
                {
                    AddRefreshTriggerSource(changeable);
                }
            }

            return this;
        }

        public IRefreshable RemoveRefreshAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var changeable in changeables)
            {
                // Null or unregistered entries are skipped.
                if (HasRefreshTriggerSource(changeable))
                {
                    RemoveRefreshTriggerSource(changeable);
                }
            }

            return this;
        }

        public bool HasRefreshTriggerSource(IChangeable changeable)
        {
            return changeable != null && _afterChangeRefreshObjects.ContainsKey(changeable);
        }

        private void Changeable_RefreshAfterChange(object sender, AfterChangeEventArgs e)
        {
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveRefreshAfterChangeOf(_afterChangeRefreshObjects.Values.ToArray());
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
