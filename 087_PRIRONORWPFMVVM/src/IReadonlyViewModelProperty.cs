/*
 * Bundles the validation, notification, refresh and change contracts around a value callers read
 * but cannot set.
 */
using System;
using System.ComponentModel;
using PRIRONOR.WPF.MVVM;
namespace PRIRONOR.WPF.MVVM
{
    public interface IReadonlyViewModelProperty<T> : INotifyPropertyChanged, INotifyDataErrorInfo, IDataErrorInfo, IValidable<T>, IChangeable, INotifiable<T>, IRefreshable, IDisposable
    {
        T Value { get; }
    }
}
