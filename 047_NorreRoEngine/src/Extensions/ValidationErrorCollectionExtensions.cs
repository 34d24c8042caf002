/*
 * Turns validation errors into UI notifications, starting either from a ValidationErrorCollection
 * or from an IValidationState through its ToErrors result. One pair of overloads takes a single
 * Translation and the other takes a sequence of them. Each error is mapped through
 * ValidationErrorExtensions.ToNotification inside a LINQ query, so the mapping runs only when the
 * result is enumerated.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Engine.Extensions
{
    public static class ValidationErrorCollectionExtensions
    {
		public static IEnumerable<PRIRONOR.WPF.MVVM.Notification> ToNotifications(
			this ValidationErrorCollection errors, PRIRONOR.Translations.Translation translation = null)
			=> from x in errors select x.ToNotification(translation);
	    /// <summary>
	    /// The null check runs at call time, before any enumeration, because this method is not an
	    /// iterator and does not defer its body.
	    /// </summary>
	    public static IEnumerable<PRIRONOR.WPF.MVVM.Notification> ToNotifications(
		    this IValidationState errors, PRIRONOR.Translations.Translation translation = null)
	    {
		    if (errors == null) throw new ArgumentNullException(nameof(errors));
		    return errors.ToErrors().ToNotifications(translation);
	    }

		public static IEnumerable<PRIRONOR.WPF.MVVM.Notification> ToNotifications(
			this ValidationErrorCollection errors, IEnumerable<PRIRONOR.Translations.Translation> translations = null)
			=> from x in errors select x.ToNotification(translations);

		/// <summary>
		/// As in the single-translation form, the throw expression rejects a null state eagerly
		/// rather than on enumeration.
		/// </summary>
		public static IEnumerable<PRIRONOR.WPF.MVVM.Notification> ToNotifications(
			this IValidationState errors, IEnumerable<PRIRONOR.Translations.Translation> translations = null)
			=> (errors ?? throw new ArgumentNullException(nameof(errors))).ToErrors().ToNotifications(translations);
    }
}
