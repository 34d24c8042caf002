/*
 * A string holder that reports changes and can be compared with plain strings.
 */
using System;
using System.ComponentModel;
using PRIRONOR.WPF.MVVM;

namespace PRIRONOR.WPF.MVVM
{
    public interface IChangeableString : IChangeable, IChangeableElement, IEquatable<string>, INotifyPropertyChanged
    {
        string Value { get; }
    }
}
