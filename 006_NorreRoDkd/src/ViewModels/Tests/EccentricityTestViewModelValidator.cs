/*
 * Validates an eccentricity test view model by adding four FluentValidation rules, each with a
 * message key, to the rules of the shared test validator base.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using FluentValidation;
using FluentValidation.Results;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class EccentricityTestViewModelValidator : DkdTestValidator<EccentricityTestViewModel>
    {
        public EccentricityTestViewModelValidator()
        {
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.IsFocusValid).Equal(true), "AllFieldsRequireVerification");

            // Applies to Euramet only while the range check is kept; each missing Minimum or
            // Maximum bound is skipped, and near-equal values pass.
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.TestLoad).Must((x, l) =>
                !x.IsEuramet || x.CurrentCertificate.RemoveEurametRangeCheck || ((!x.Minimum.HasValue || l.GreaterThanOrAlmostEqual(x.Minimum.Value)) && (!x.Maximum.HasValue || l.LessThanOrAlmostEqual(x.Maximum.Value)))), "TestLoadOutsideRange");

            // Applies to Euramet only once the range check is removed. With finest-range
            // readability 0.1, TestLoad must fall between 10 and the finest-range max capacity.
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.TestLoad).Must((x, l) =>
                !x.IsEuramet || !x.CurrentCertificate.RemoveEurametRangeCheck || (
                l.GreaterThanOrAlmostEqual(x.CurrentCertificate.Device.GetReadability(RangeOption.FinestRange) * 100d)
                && l.LessThanOrAlmostEqual(x.CurrentCertificate.Device.GetMaxCapacity(RangeOption.FinestRange)))), "TestLoadOutside100dRange");

            // Fails whenever CmvIsValid is false, whatever the load.
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid), "TestLoadCannotBeMade");
        }
    }
}
