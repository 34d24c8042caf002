using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// Generic interface to access and manipulate viewmodel properties of different types
    /// </summary>
    public interface IViewModelProperty : INotifyPropertyChanged, INotifyDataErrorInfo, IDataErrorInfo, IValidable, IChangeable, ITrackable, INotifiable, IDisposable
    {
        /// <summary>
        /// Untyped access for code that handles properties of different types alike.
        /// </summary>
        object Value { get; set; }

        bool IsEnabled { get; set; }

        bool IsReadonly { get; set; }

        ICommand ClearCommand { get; }

        void Clear();
    }
}
