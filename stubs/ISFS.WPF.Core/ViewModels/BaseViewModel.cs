// Stand-in for the ISFS.WPF.Core library (not served by any registry): only the members this program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using FluentValidation.Results;

namespace ISFS.WPF.Core.ViewModels
{
    /// <summary>
    /// Base of the view models: change notification and validation. Validate runs the validator
    /// named after the view model's class or one of its base classes ("XViewModel" →
    /// "XViewModelValidator", same namespace and assembly), else the one validator of that class in its
    /// assembly; a view model without one is valid. Asking IsValid or HasWarnings runs the rules (an entry
    /// never touched counts, so the screen's entries gate its Next), and a change told to a listening view
    /// runs them again for its messages.
    /// </summary>
    [Serializable]
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        [NonSerialized]
        private List<ValidationFailure> _failures = new List<ValidationFailure>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>True while a handler listens to PropertyChanged.</summary>
        public bool IsPropertyChangedEventAssigned => PropertyChanged != null;

        /// <summary>Raised after each validation run of this view model or of a child that it listens to.</summary>
        public event EventHandler IsValidUpdated;

        /// <summary>
        /// A rule's level is the state it is tagged with (WithState: the program's message types and
        /// severities count error, warning and info as FluentValidation's Severity does), else its severity;
        /// a failure neither warning nor info is an error.
        /// </summary>
        private static Severity LevelOf(ValidationFailure failure) =>
            failure.CustomState is Enum state ? (Severity)Convert.ToInt32(state) : failure.Severity;

        public static bool GetValidationResultErrors(ValidationFailure failure) =>
            !GetValidationResultWarnings(failure) && !GetValidationResultInfos(failure);

        public static bool GetValidationResultWarnings(ValidationFailure failure) => LevelOf(failure) == Severity.Warning;

        public static bool GetValidationResultInfos(ValidationFailure failure) => LevelOf(failure) == Severity.Info;

        /// <summary>Only errors make a view model invalid; warnings and infos let it go on.</summary>
        public virtual bool IsValid => !Failures().Any(GetValidationResultErrors);

        public virtual bool HasWarnings => Failures().Any(GetValidationResultWarnings);

        private bool _validating;

        /// <summary>A change raised while the rules run (a message list cleared) does not run them again.</summary>
        public void Validate() => Run(true);

        /// <summary>
        /// The rules run when asked, without telling the listeners (a parent that reads its children's
        /// validity would hear each of them); while they run, the last run's failures answer.
        /// </summary>
        private List<ValidationFailure> Failures()
        {
            Run(false);
            return _failures ?? new List<ValidationFailure>();
        }

        private void Run(bool notify)
        {
            if (_validating) return;
            _validating = true;
            try
            {
                var validator = FindValidator();
                _failures = validator == null
                    ? new List<ValidationFailure>()
                    : validator.Validate(new ValidationContext<object>(this)).Errors.ToList();
                if (notify) NotifyIsValidUpdated(this, EventArgs.Empty);
            }
            finally
            {
                _validating = false;
            }
        }

        /// <summary>Validation covers the whole view model, so a property's rules run with all the others.</summary>
        public void ValidateProperty<T>(Expression<Func<T>> property)
        {
            Validate();
        }

        /// <summary>The parent is told each time this view model's validity is updated.</summary>
        public void AddIsValidListener(BaseViewModel parent)
        {
            IsValidUpdated += parent.NotifyIsValidUpdated;
        }

        public void RemoveIsValidListener(BaseViewModel parent)
        {
            IsValidUpdated -= parent.NotifyIsValidUpdated;
        }

        protected virtual void NotifyIsValidUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(IsValid));
            RaisePropertyChanged(nameof(HasWarnings));
            IsValidUpdated?.Invoke(this, EventArgs.Empty);
        }

        protected virtual string TryTranslateMessage(string message) => message;

        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (handler != null && propertyName != nameof(IsValid) && propertyName != nameof(HasWarnings))
                Validate();
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as MemberExpression
                       ?? (MemberExpression)((UnaryExpression)property.Body).Operand;
            RaisePropertyChanged(body.Member.Name);
        }

        private IValidator FindValidator()
        {
            for (var type = GetType(); type != null && type != typeof(BaseViewModel); type = type.BaseType)
            {
                var name = (type.IsGenericType ? type.FullName.Substring(0, type.FullName.IndexOf('`')) : type.FullName).Replace("+", "") + "Validator";
                var validatorType = type.Assembly.GetType(name) ?? ValidatorOf(type);
                if (validatorType != null && !validatorType.IsAbstract && typeof(IValidator).IsAssignableFrom(validatorType))
                {
                    return (IValidator)Activator.CreateInstance(validatorType);
                }
            }

            return null;
        }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, Type> ValidatorsByType =
            new System.Collections.Concurrent.ConcurrentDictionary<Type, Type>();

        /// <summary>
        /// A validator named otherwise ("XValidation", "XVMValidation", ...) is the one validator in the view
        /// model's assembly that validates exactly that type.
        /// </summary>
        private static Type ValidatorOf(Type type) => ValidatorsByType.GetOrAdd(type, t =>
        {
            Type[] types;
            try { types = t.Assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            var found = types.Where(v => Validates(v, t)).ToList();
            return found.Count == 1 ? found[0] : null;
        });

        private static bool Validates(Type validator, Type type)
        {
            try
            {
                return !validator.IsAbstract && !validator.ContainsGenericParameters
                    && validator.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IValidator<>) && i.GetGenericArguments()[0] == type)
                    && validator.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (Exception e) when (e is TypeLoadException || e is System.IO.FileNotFoundException)
            {
                return false; // a type built on an assembly that is not here (WPF on Linux) is no validator
            }
        }
    }
}
