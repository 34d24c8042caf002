/*
 * Adds typed validators, and lets any given value of T be checked, yielding its errors.
 */
using System.Collections.Generic;
using PRIRONOR.WPF.MVVM;

namespace PRIRONOR.WPF.MVVM
{
    public interface IValidable<T> : IValidable
    {
        void AddValidator(IValidator<T> validator);

        void RemoveValidator(IValidator<T> validator);

        bool HasValidator(IValidator<T> validator);

        IEnumerable<IChangeableString> ValidateValue(T value);
    }
}
