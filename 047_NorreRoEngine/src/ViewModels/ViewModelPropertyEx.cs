/*
 * Wraps a view-model value together with two error lists taken from domain validation results:
 * blocking validation errors and non-blocking notifications. Each Register overload clears its
 * list before copying in the failed result's errors, while each Append overload adds to what is
 * already there. Both kinds keep only errors accepted by Filter. On success they may set the
 * value, optionally through a resolve function, and take read-only state from a Lockable. The
 * instance registers itself as its own validator and notifier, so the stored errors are read back
 * through MultiValidate and CheckNotifications and rendered with the stored translations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Validators;
using NorreRo.Engine.Extensions;
using PRIRONOR.Translations;

namespace NorreRo.Engine.ViewModels
{
  /// <summary>
  /// Extended implementation of <see cref="ViewModelProperty{T}"/>, which
  /// supports validation with messages from Certificates API (DDD core).
  /// </summary>
  /// <typeparam name="TValue">The type of encapsulated value</typeparam>
  public class ViewModelPropertyEx<TValue> : ViewModelProperty<TValue>, IValidator<TValue>, INotifier<TValue>,
    IErrorFilterable
  {
    /// <summary>
    /// Decides which errors from a shared validation state belong to this property; it has a
    /// private setter and is assigned only in the constructors, so it stays fixed for the object's
    /// lifetime.
    /// </summary>
    public Func<ValidationError, bool> Filter { get; private set; }

    /// <summary>
    /// Translations handed to every error when its message is built; SetTranslations replaces the
    /// list and AddTranslations appends to it.
    /// </summary>
    private readonly List<Translation> _translations = new List<Translation>();

    /// <summary>
    /// Errors replayed by MultiValidate; the Register overloads rebuild this list and the Append
    /// overloads extend it.
    /// </summary>
    private List<ValidationError> _validationErrors = new List<ValidationError>();

    /// <summary>
    /// Errors replayed by CheckNotifications, kept apart from validation errors so notifications
    /// can be shown without affecting validity.
    /// </summary>
    private List<ValidationError> _notificationErrors = new List<ValidationError>();

    public ViewModelPropertyEx(string propertyName, PRIRONOR.Translations.Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.Default)
      : base(options)
    {
      // Whitespace-only names are rejected too, not just null, because the filter below matches on
      // this name.
      if (string.IsNullOrWhiteSpace(propertyName))
      {
        throw new ArgumentNullException(nameof(propertyName));
      }

      // The lambda captures propertyName and compares it case-insensitively, so an error whose
      // PropertyName is "amount" matches a property named "Amount".
      Filter = validationError => string.Equals(validationError.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase);
      _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));

      // The same instance becomes both validator and notifier of its own value, which is how the
      // stored error lists reach the base class.
      AddValidator(this);
      AddNotifier(this);
    }

    public ViewModelPropertyEx(TValue initialValue, string propertyName, PRIRONOR.Translations.Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.Default)
      : base(initialValue, options)
    {
      if (string.IsNullOrWhiteSpace(propertyName))
      {
        throw new ArgumentNullException(nameof(propertyName));
      }

      Filter = validationError => string.Equals(validationError.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase);
      _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));

      AddValidator(this);
      AddNotifier(this);
    }

    /// <summary>
    /// Lets the caller choose which errors apply instead of matching a single property name; a null
    /// filter is rejected.
    /// </summary>
    public ViewModelPropertyEx(Func<ValidationError, bool> resultFilter, PRIRONOR.Translations.Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.Default)
      : base(options)
    {
      Filter = resultFilter ?? throw new ArgumentNullException(nameof(resultFilter));
      _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));

      AddValidator(this);
      AddNotifier(this);
    }

    public ViewModelPropertyEx(TValue initialValue, Func<ValidationError, bool> resultFilter, PRIRONOR.Translations.Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.Default)
      : base(initialValue, options)
    {
      Filter = resultFilter ?? throw new ArgumentNullException(nameof(resultFilter));
      _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));

      AddValidator(this);
      AddNotifier(this);
    }

    /// <summary>
    /// Replaces every current translation with a single one.
    /// </summary>
    public void SetTranslations(Translation translation)
    {
      _translations.Clear();
      _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));
    }

    /// <summary>
    /// Appends after the existing translations, keeping the order given.
    /// </summary>
    public void AddTranslations(params Translation[] translations)
    {
      _translations.AddRange(translations.ToArray());
    }

    public OnErrorBehavior OnErrorBehavior => OnErrorBehavior.ValidateOwnAndHaltNotification;

    /// <summary>
    /// Returns null when no notifications are stored; the value argument is not consulted.
    /// </summary>
    public Notification CheckNotification(TValue value)
    {
      return CheckNotifications(value)?.FirstOrDefault();
    }

    public IEnumerable<Notification> CheckNotifications(TValue value)
    {
      // The iterator is lazy, so the list is read at enumeration time, and changing it during an
      // enumeration would make List throw InvalidOperationException.
      foreach (var ve in _notificationErrors)
      {
        yield return ve.ToNotification(_translations);
      }
    }

    /// <summary>
    /// Messages come only from stored errors, never from the value argument. Each one carries the
    /// chosen translation plus a function that re-reads the text from the error for another
    /// translation.
    /// </summary>
    public IEnumerable<IChangeableString> MultiValidate(TValue value)
    {
      foreach (var ve in _validationErrors)
      {
        yield return ChangeableString.Create(ve.ChooseTranslation(_translations),
          translation => ve.GetTranslation(translation));
      }
    }

    /// <summary>
    /// Null means no stored validation error, so the property counts as valid.
    /// </summary>
    public IChangeableString Validate(TValue value)
    {
      return MultiValidate(value)?.FirstOrDefault();
    }

    /// <summary>
    /// Because the list is cleared first, a successful result wipes earlier errors: two stored
    /// errors followed by a success leaves none, refreshes validation and returns true.
    /// </summary>
    public bool RegisterValidatedResult(Result<Unit, IValidationState> result)
    {
      _validationErrors.Clear();

      // TapError runs only for a failed result, and only errors that pass Filter are kept.
      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)));
      // Validation is refreshed after the list is updated, so the displayed state matches the
      // latest result.
      Validate();

      return result.IsSuccess;
    }

    /// <summary>
    /// The resolve function extracts this property's value from a larger success payload; it is
    /// checked before clearing, so a null resolve leaves the earlier errors in place.
    /// </summary>
    public bool RegisterValidatedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, TValue> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      _validationErrors.Clear();

      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(resolve(res), events));
      Validate();

      return result.IsSuccess;
    }

    /// <summary>
    /// Like the resolve overload above, but the resolved Lockable also sets IsReadonly from its
    /// Locked flag.
    /// </summary>
    public bool RegisterValidatedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, Lockable<TValue>> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      _validationErrors.Clear();

      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
        {
          var lv = resolve(res);

          SetValue(lv.Value, events);
          IsReadonly = lv.Locked;
        });
      Validate();

      return result.IsSuccess;
    }

    public bool RegisterValidatedResult(Result<TValue, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      _validationErrors.Clear();

      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(res, events));
      Validate();

      return result.IsSuccess;
    }

    /// <summary>
    /// Takes the Lockable directly from the result, setting both the value and the read-only flag
    /// on success.
    /// </summary>
    public bool RegisterValidatedResult(Result<Lockable<TValue>, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      _validationErrors.Clear();

      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
        {
          SetValue(res.Value, events);
          IsReadonly = res.Locked;
        });
      Validate();

      return result.IsSuccess;
    }

    /// <summary>
    /// Nothing is cleared, so errors from several results accumulate, and the same error appended
    /// twice is shown twice. A success adds nothing and leaves any earlier errors in place.
    /// </summary>
    public bool AppendValidatedResult(Result<Unit, IValidationState> result)
    {
      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)));
      Validate();

      return result.IsSuccess;
    }

    /// <summary>
    /// Appending counterpart of the resolve overload: it adds errors on failure and sets the
    /// resolved value on success.
    /// </summary>
    public bool AppendValidatedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, TValue> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(resolve(res), events));
      Validate();

      return result.IsSuccess;
    }

    public bool AppendValidatedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, Lockable<TValue>> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
        {
          var lv = resolve(res);

          SetValue(lv.Value, events);
          IsReadonly = lv.Locked;
        });
      Validate();

      return result.IsSuccess;
    }

    /// <summary>
    /// Appends errors on failure, or sets the result's value directly on success.
    /// </summary>
    public bool AppendValidatedResult(Result<TValue, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(res, events));
      Validate();

      return result.IsSuccess;
    }

    public bool AppendValidatedResult(Result<Lockable<TValue>, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      result
        .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
        {
          SetValue(res.Value, events);
          IsReadonly = res.Locked;
        });
      Validate();

      return result.IsSuccess;
    }

    /// <summary>
    /// Notification counterpart of AppendValidatedResult: errors go to the notification list, and
    /// RefreshNotifications runs instead of Validate.
    /// </summary>
    public bool AppendNotifiedResult(Result<Unit, IValidationState> result)
    {
      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)));
      // Notifications are refreshed even on success, so earlier ones stay visible.
      RefreshNotifications();

      return result.IsSuccess;
    }

    public bool AppendNotifiedResult(Result<TValue, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(res, events));
      RefreshNotifications();

      return result.IsSuccess;
    }

    public bool AppendNotifiedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, TValue> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(resolve(res), events));
      RefreshNotifications();

      return result.IsSuccess;
    }

    public bool AppendNotifiedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, Lockable<TValue>> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
        {
          var lv = resolve(res);

          SetValue(lv.Value, events);
          IsReadonly = lv.Locked;
        });
      RefreshNotifications();

      return result.IsSuccess;
    }

    public bool AppendNotifiedResult(Result<Lockable<TValue>, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
        {
          SetValue(res.Value, events);
          IsReadonly = res.Locked;
        });
      RefreshNotifications();

      return result.IsSuccess;
    }

    /// <summary>
    /// A null state is treated as an empty error list, so passing null clears every notification
    /// for this property; the method is virtual and can be overridden.
    /// </summary>
    public virtual void RegisterNotifiedResult(IValidationState errors)
    {
      _notificationErrors.Clear();

      // Filter is applied here just as in the Result-based overloads, so errors for other
      // properties in the same state are ignored.
      _notificationErrors.AddRange((errors?.ToErrors() ?? Array.Empty<ValidationError>()).Where(Filter));
      RefreshNotifications();
    }

    /// <summary>
    /// Clears notifications and then records the failed result's errors, so a success leaves none;
    /// the method is virtual.
    /// </summary>
    public virtual bool RegisterNotifiedResult(Result<Unit, IValidationState> result)
    {
      _notificationErrors.Clear();

      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)));
      RefreshNotifications();

      return result.IsSuccess;
    }

    /// <summary>
    /// Replaces notifications and sets the value on success, so a warning can appear while the
    /// value is still accepted only when the result succeeded.
    /// </summary>
    public bool RegisterNotifiedResult(Result<TValue, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      _notificationErrors.Clear();

      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(res, events));
      RefreshNotifications();

      return result.IsSuccess;
    }

    /// <summary>
    /// The resolve argument is checked before clearing, so a null resolve leaves the earlier
    /// notifications in place.
    /// </summary>
    public bool RegisterNotifiedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, TValue> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      _notificationErrors.Clear();

      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res => SetValue(resolve(res), events));
      RefreshNotifications();

      return result.IsSuccess;
    }

    /// <summary>
    /// Replaces notifications and, on success, applies the resolved Lockable's value and lock
    /// state.
    /// </summary>
    public bool RegisterNotifiedResult<TBoxed>(
      Result<TBoxed, IValidationState> result,
      Func<TBoxed, Lockable<TValue>> resolve,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      if (resolve == null) throw new ArgumentNullException(nameof(resolve));

      _notificationErrors.Clear();

      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
        {
          var lv = resolve(res);

          SetValue(lv.Value, events);
          IsReadonly = lv.Locked;
        });
      RefreshNotifications();

      return result.IsSuccess;
    }

    /// <summary>
    /// Replaces notifications and, on success, takes both value and read-only flag from the
    /// result's Lockable.
    /// </summary>
    public bool RegisterNotifiedResult(Result<Lockable<TValue>, IValidationState> result,
      ValueChangeEvents events = ValueChangeEvents.Default)
    {
      _notificationErrors.Clear();

      result
        .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(Filter)))
        .Tap(res =>
      {
        SetValue(res.Value, events);
        IsReadonly = res.Locked;
      });
      RefreshNotifications();

      return result.IsSuccess;
    }
  }
}
