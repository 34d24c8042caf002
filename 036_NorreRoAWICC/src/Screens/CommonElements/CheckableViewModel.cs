/*
 * Pairs a value of type T with a header and a checkable boolean property, and re-raises that
 * property's change events as its own, with this wrapper as the sender. Dispose unhooks those
 * handlers.
 */
using System;
using System.Runtime.CompilerServices;
using PRIRONOR.Translations;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Screens.CommonElements
{
    public class CheckableViewModel<T>:IChangeable, IChangeableElement, IDisposable
    {
        private bool _isDisposed;
        public ViewModelPropertyEx<bool> IsChecked { get; }


        public T Value { get; }
        public IChangeableString Header { get; }

        public CheckableViewModel(T value, IChangeableString header, Translation translation, Func<ValidationError, bool> errorsFilter=null )
        {
            Value = value;
            Header = header;
            // With no filter given, the default keeps only validation errors whose PropertyName is
            // "IsChecked". The default field is already set here because field initializers run
            // before the constructor body.
            IsChecked = new ViewModelPropertyEx<bool>(errorsFilter??_errorsFilter,translation, PRIRONOR.WPF.MVVM.ModelProperty.ViewModelPropertyOptions.DoNotTrack);
            IsChecked.AfterChange += IsChecked_AfterChange;
            IsChecked.ElementChanged += IsChecked_ElementChanged;
        }

        private void IsChecked_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            // Passes this wrapper as the changed element so that subscribers see the wrapper
            // rather than the inner property.
            ElementChanged?.Invoke(this, new ElementChangedEventArgs(this));
        }

        private void IsChecked_AfterChange(object sender, AfterChangeEventArgs e)
        {
            // Raises a fresh, empty AfterChangeEventArgs, so the inner event's arguments are not
            // passed on.
            AfterChange?.Invoke(this, new AfterChangeEventArgs());
        }

        public event EventHandler<AfterChangeEventArgs> AfterChange;
        public event EventHandler<ElementChangedEventArgs> ElementChanged;

        private readonly Func<ValidationError, bool> _errorsFilter = err => err.PropertyName == "IsChecked";


        protected virtual void Dispose(bool disposing)
        {
            // The flag turns every Dispose call after the first into a no-op.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Removing the handlers stops IsChecked from holding references to this
                    // wrapper and from forwarding events after disposal.
                    IsChecked.AfterChange -= IsChecked_AfterChange;
                    IsChecked.ElementChanged -= IsChecked_ElementChanged;
                }

                _isDisposed = true;
            }
        }
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
