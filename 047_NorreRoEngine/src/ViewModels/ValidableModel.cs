/*
 * Validates a view model through its subclass's error list and revalidates it whenever a
 * registered change source reports a change. Validate stores the errors as an array that backs
 * Errors and IsValid. Registering a source subscribes to its AfterChange and ElementChanged events
 * and records it in a reference-keyed dictionary. Each AfterChange then runs Validate, and each
 * ElementChanged is re-raised from this model. Dispose detaches every recorded source.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.WPF.MVVM;
using System;

namespace NorreRo.Engine.ViewModels
{
    public abstract class ValidableModel : ViewModel, IValidable, IChangeableElement
    {
        public bool Validate()
        {
            // IsValid must be read before _errors is replaced. Before the first call _errors is
            // null, so the old status counts as valid, and a first result with two errors raises
            // ValidationStatusChanged.
            bool isValidOld = IsValid;
            // ToArray enumerates the subclass's sequence once and keeps a stable snapshot for
            // Errors.
            _errors = ValidateAndReturnErrors().ToArray();
            bool isValidNew = _errors.Length == 0;
            if (isValidNew != isValidOld)
            {
                ValidationStatusChanged?.Invoke(this, EventArgs.Empty);
            }
            // Both properties are announced on every call, even when the status is unchanged,
            // because the error list itself may differ.
            RaisePropertyChanged(nameof(Errors));
            RaisePropertyChanged(nameof(IsValid));
            return isValidNew;
        }

        public void AddValidationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                return;
            }
            // Sources are keyed by reference, so distinct objects are watched separately even when
            // they compare equal or share a hash code.
            if (_afterChangeValidationObjects.ContainsKey(changeable))
            {
                return;
            }
            // The ContainsKey check above keeps a source from being subscribed twice, which would
            // run Validate twice per change.
            changeable.AfterChange += Changeable_ValidationAfterChange;
            changeable.ElementChanged += Changeable_ElementChanged;
            _afterChangeValidationObjects.Add(changeable, changeable);
        }

        private void Changeable_ElementChanged(object sender, ElementChangedEventArgs e) 
            => ElementChanged?.Invoke(this, e.IncludeElements(this));

        private void Changeable_ValidationAfterChange(object sender, AfterChangeEventArgs e)
        {
            Validate();
            // The sender is reported only when it is itself validable; other sources only trigger
            // revalidation.
            var changeableValidable = sender as IValidable;
            if (changeableValidable != null)
            {
                ValidationElementStatusChanged?.Invoke(this, new ValidationElementStatusChangedEventArgs(changeableValidable));
            }
        }

        public void RemoveValidationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                return;
            }
            // Unregistered sources are ignored, so handlers are detached only from objects this
            // model attached to.
            if (!_afterChangeValidationObjects.ContainsKey(changeable))
            {
                return;
            }
            changeable.AfterChange -= Changeable_ValidationAfterChange;
            changeable.ElementChanged -= Changeable_ElementChanged;
            _afterChangeValidationObjects.Remove(changeable);
        }

        public IValidable ValidateAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var item in changeables)
            {
                AddValidationTriggerSource(item);
            }
            return this;
        }

        public IValidable RemoveValidateAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var item in changeables)
            {
                RemoveValidationTriggerSource(item);
            }
            return this;
        }

        public bool HasValidationTriggerSource(IChangeable changeable)
        {
            return changeable != null && _afterChangeValidationObjects.ContainsKey(changeable);
        }

        protected abstract IEnumerable<IChangeableString> ValidateAndReturnErrors();

        public IEnumerable<IChangeableString> Errors => _errors;

        private readonly Dictionary<IChangeable, IChangeable> _afterChangeValidationObjects = new Dictionary<IChangeable, IChangeable>(ReferenceEqualityComparer.Instance);
        private bool _isDisposed;
        private IChangeableString[] _errors;

        /// <summary>
        /// Null means Validate has not run yet, which counts as valid.
        /// </summary>
        public bool IsValid => _errors == null || _errors.Length == 0;

        public event EventHandler ValidationStatusChanged;
        public event EventHandler<ValidationElementStatusChangedEventArgs> ValidationElementStatusChanged;
        public event EventHandler<ElementChangedEventArgs> ElementChanged;
        public IEnumerable<IChangeable> ValidationTriggerSources => _afterChangeValidationObjects.Values;

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The values are copied first because each removal changes the dictionary
                    // being iterated.
                    RemoveValidateAfterChangeOf(_afterChangeValidationObjects.Values.ToArray());
                    //dispose managed ressources
                }
                //aufraeumen von nicht managed ressourcen
                //sind keine da

                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
