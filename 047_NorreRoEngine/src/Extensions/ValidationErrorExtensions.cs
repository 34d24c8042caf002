/*
 * Logs validation errors and turns single errors into UI notifications whose titles can follow a
 * translation. Logging writes each error at the logger level that matches its severity, then hands
 * back the same sequence. ToNotification builds the title from the raw message or from a
 * translation, using two helpers: ChooseTranslation picks the translation and GetTranslation
 * produces the formatted text. Both notification overloads map Warning and Error to the
 * notification kinds of the same name and every other severity to Info.
 */
using Castle.Core.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.Translations;

namespace NorreRo.Engine.Extensions
{
    public static class ValidationErrorExtensions
    {
        /// <summary>
        /// Does nothing when either argument is null, so callers need no guard.
        /// </summary>
        public static void LogValidatedResult(this ILogger logger, IValidationState validationState)
        {
            if (logger == null || validationState == null) return;
            LogValidatedResult(logger, validationState.ToErrors());
        }

        /// <summary>
        /// Severities other than Info, Warning and Error fall through the switch and are not
        /// logged. The same sequence object is returned, so a lazy source is evaluated again by
        /// whoever enumerates the result.
        /// </summary>
        public static IEnumerable<ValidationError> LogValidatedResult(this ILogger logger, IEnumerable<ValidationError> errors)
        {
            if (logger == null || errors == null) return errors;
            foreach (var error in errors)
            {
                switch (error.Severity)
                {
                    case ErrorSeverity.Info:
                        // Example: property Name, message Required and code E1 are logged as "Name
                        // - Required (E1)".
                        logger.Info($"{error.PropertyName} - {error.ErrorMessage} ({error.ErrorCode})");
                        break;
                    case ErrorSeverity.Warning:
                        logger.Warn($"{error.PropertyName} - {error.ErrorMessage} ({error.ErrorCode})");
                        break;
                    case ErrorSeverity.Error:
                        logger.Error($"{error.PropertyName} - {error.ErrorMessage} ({error.ErrorCode})");
                        break;
                }
            }
            return errors;
        }
		
		public static Notification ToNotification(this ValidationError error, IEnumerable<Translation> translations = null)
		{
			if (error == null) throw new ArgumentNullException(nameof(error));
			// The translations sequence may be enumerated by Any and again by ChooseTranslation,
			// so a lazy sequence runs more than once.
			IChangeableString title = translations == null || !translations.Any()
				? ChangeableString.Create(error.ErrorMessage)
				: ChangeableString.Create(ChooseTranslation(error, translations), t => GetTranslation(error, t));
			switch (error.Severity)
			{
				case ErrorSeverity.Warning:
					return Notification.Warning(title);
				case ErrorSeverity.Error:
					return Notification.Error(title);
				default:
					return Notification.Info(title);
			}
		}
		
		
		public static Notification ToNotification(this ValidationError error, Translation translation = null)
		{
			if (error == null) throw new ArgumentNullException(nameof(error));
			IChangeableString title = translation == null
				? ChangeableString.Create(error.ErrorMessage)
				: ChangeableString.Create(translation, t=> GetTranslation(error, t));

			switch (error.Severity)
			{
				case ErrorSeverity.Warning:
					return Notification.Warning(title);
				case ErrorSeverity.Error:
					return Notification.Error(title);
				default:
					return Notification.Info(title);
			}
		}

		/// <summary>
		/// The first translation is used when there is no error code or when no translation has a
		/// value for the code; an empty sequence yields null.
		/// </summary>
		public static Translation ChooseTranslation(this ValidationError error, IEnumerable<Translation> translation)
		{
			if (error == null) throw new ArgumentNullException(nameof(error));
			if (translation == null) throw new ArgumentNullException(nameof(translation));

			if (string.IsNullOrEmpty(error.ErrorCode)) return translation.FirstOrDefault();

			return translation.FirstOrDefault(t => t.GetByKey(error.ErrorCode) != null) 
				?? translation.FirstOrDefault();
		}

		public static bool HasTranslation(this ValidationError error, Translation translation)
		{
			if (error == null) throw new ArgumentNullException(nameof(error));
			if (translation == null) throw new ArgumentNullException(nameof(translation));
			// An empty but non-null lookup result counts as present here, whereas GetTranslation
			// falls back to the message in that case.
			return !string.IsNullOrEmpty(error.ErrorCode) && translation.GetByKey(error.ErrorCode) != null;
		}

		public static string GetTranslation(this ValidationError error, Translation translation)
		{
			if (error == null) throw new ArgumentNullException(nameof(error));
			if (translation == null) throw new ArgumentNullException(nameof(translation));
			string designatedTranslation = error.ErrorMessage;
			// Example: code E1 maps to "Value {0} too large" and Attributes holds 5, which gives
			// "Value 5 too large". A missing or empty mapping keeps ErrorMessage as the format.
			if (!string.IsNullOrEmpty(error.ErrorCode))
			{
				string translatedKey = translation.GetByKey(error.ErrorCode);
				designatedTranslation = string.IsNullOrEmpty(translatedKey)
					? designatedTranslation
					: translatedKey;
			}
			// The format falls back from the chosen text to the message, then to the code, then to
			// an empty string. A placeholder index at or beyond the attribute count makes
			// string.Format throw FormatException.
			return string.Format(
				format: designatedTranslation ?? error.ErrorMessage ?? error.ErrorCode ?? string.Empty, 
				provider: CultureInfo.CurrentCulture, 
				args: error.Attributes.ToArray());
		}
	}
}
