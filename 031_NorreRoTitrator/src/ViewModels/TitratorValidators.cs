using System;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary>
    /// The rules every Titrator reading row follows: a required reading must be entered; the
    /// concrete validators add their own fields.
    /// </summary>
    public abstract class TitratorReadingValidator<T> : MiraCalBaseReadingValidator<T, TitratorBaseTestViewModel, ITitratorCertificate>
        where T : TitratorBaseReading
    {
        /// <summary> A value may differ from the row's starting value by at most this fraction of it. </summary>
        public const double AllowedRangeFraction = 0.5;

        protected TitratorReadingValidator()
        {
            RuleFor(x => x.Reading).Must((vm, p) => p.HasValue || !vm.ReadingRequired()).WithMessage(LocalizedMessage("ReadingHustHaveValueValidation"));
        }

        /// <summary> The messages of the rules are their translation keys, as the other validators give them. </summary>
        protected static KeyTranslations Translations { get; } = new KeyTranslations();

        /// <summary>
        /// A missing value, or one within half the starting value's magnitude of it, is in range
        /// (the screens offer the stored value as the start; a slip of the decimal point is caught).
        /// </summary>
        protected static bool IsReadingWithinRange(double defaultValue, double? value)
        {
            return !value.HasValue || Math.Abs(value.Value - defaultValue) <= Math.Abs(defaultValue) * AllowedRangeFraction;
        }

        protected static bool IsReadingWithinRange(double? defaultValue, double? value)
        {
            return IsReadingWithinRange(defaultValue.GetValueOrDefault(), value);
        }

        public sealed class KeyTranslations
        {
            public string this[string key] => LocalizedMessage(key);
        }
    }

    /// <summary> The rules every Titrator test follows (the tests add none of their own yet). </summary>
    public abstract class TitratorTestValidator<T> : MiraCalBaseTestValidator<T, ITitratorCertificate>
        where T : TitratorBaseTestViewModel
    {
    }
}
