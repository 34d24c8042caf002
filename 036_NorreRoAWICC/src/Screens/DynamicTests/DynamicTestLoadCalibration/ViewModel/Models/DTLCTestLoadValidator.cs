/*
 * Checks a test load against a pre-weight, which a delegate reads again on each call. A null value
 * gets the required message. When no pre-weight is available, any non-null value passes. Otherwise
 * the value must lie within 15 percent of the pre-weight, and a null result means it is valid.
 */
using System;
using System.Collections.Generic;
using NorreRo.AWICC.Extensions;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.Validators;


namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models
{
    public class DTLCTestLoadValidator : IValidator<decimal?>
    {
        /// <summary>
        /// Invoked on each validation, so the allowed range follows the current pre-weight and not
        /// its value at construction.
        /// </summary>
        private readonly Func<decimal?> _preWeightValueProvider;
        private readonly DTLCalibrationTranslations _translation;

        public DTLCTestLoadValidator(
            Func<decimal?> preWeightValueProvider,
            DTLCalibrationTranslations translation
            )
        {
            _preWeightValueProvider = preWeightValueProvider ?? throw new ArgumentNullException(nameof(preWeightValueProvider));
            _translation = translation;
        }

        public IChangeableString Validate(decimal? value)
        {
            if (value == null)
            {
                return _translation.Of(x => x.ValueRequired);
            }

            var preWeightValue = _preWeightValueProvider.Invoke();
            if (preWeightValue == null)
            {
                return null;
            }
            // For a pre-weight of 100, min is 85.00 and max is 115.00. Then 84.99 fails, while 85
            // and 115 both pass, since the bounds are inclusive.
            var min = preWeightValue.Value * 0.85M;
            var max = preWeightValue.Value * 1.15M;
            if (value.Value < min || value.Value > max)
            {
                // The message receives the percentage 15 together with the computed bounds.
                return _translation.OfFormat(x => x.ValueInPreWeightRangeFormat, 15, min, max);
            }

            return null;
        }

        /// <summary>
        /// Yields exactly one result, which is null when the value passes.
        /// </summary>
        public IEnumerable<IChangeableString> MultiValidate(decimal? value)
        {
            yield return Validate(value);
        }

        public OnErrorBehavior OnErrorBehavior => OnErrorBehavior.StopExecuting;
    }
}
