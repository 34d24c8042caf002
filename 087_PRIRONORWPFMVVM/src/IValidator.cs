/*
 * Checks a value for one or many errors, declaring through OnErrorBehavior how validation proceeds
 * after a failure.
 */
using System.Collections.Generic;
using PRIRONOR.WPF.MVVM.Validators;
using PRIRONOR.WPF.MVVM;

namespace PRIRONOR.WPF.MVVM
{
    public interface IValidator<in T>
    {
        OnErrorBehavior OnErrorBehavior { get; }

        IChangeableString Validate(T value);

        IEnumerable<IChangeableString> MultiValidate(T value);
    }
}
