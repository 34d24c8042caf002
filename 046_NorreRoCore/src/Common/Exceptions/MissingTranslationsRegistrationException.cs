/*
 * Exception whose message names a translations type that has no registration. It keeps that type
 * and wraps the inner exception.
 */
using System;

namespace NorreRo.Core.Common.Exceptions
{
    public class MissingTranslationsRegistrationException : Exception
    {
        private const string MissingTranslationMessageTemplate = "Translations registration for the type {0} cannot be found.";

        public Type TranslationsType { get; }

        /// <summary>
        /// A null translationsType formats as an empty string, which leaves a blank where the type
        /// name goes.
        /// </summary>
        public MissingTranslationsRegistrationException(Type translationsType, Exception innerException) : base(string.Format(MissingTranslationMessageTemplate, translationsType?.ToString()), innerException)
        {
            TranslationsType = translationsType;
        }
    }
}
