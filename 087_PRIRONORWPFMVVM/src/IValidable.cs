/*
 * Contract for an element that validates itself, exposing its errors as changeable strings along
 * with a validity flag and status events. Validation runs on request or after registered
 * changeable sources change. The params forms return the instance so that calls can be chained.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.WPF.MVVM;

namespace PRIRONOR.WPF.MVVM
{
    public interface IValidable : IChangeableElement
    {
        bool Validate();

        IEnumerable<IChangeableString> Errors { get; }

        bool IsValid { get; }

        event EventHandler ValidationStatusChanged;

        event EventHandler<ValidationElementStatusChangedEventArgs> ValidationElementStatusChanged;

        IEnumerable<IChangeable> ValidationTriggerSources { get; }

        void AddValidationTriggerSource(IChangeable changeable);

        void RemoveValidationTriggerSource(IChangeable changeable);

        IValidable ValidateAfterChangeOf(params IChangeable[] changeables);

        IValidable RemoveValidateAfterChangeOf(params IChangeable[] changeables);

        bool HasValidationTriggerSource(IChangeable changeable);
    }
}
