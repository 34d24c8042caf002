/*
 * Checks a repeatability test view model with FluentValidation rules that each attach a message
 * key when they fail: the focus must be verified, the test load must lie in a range, and the CMV
 * must be valid. Non-Euramet models skip both range rules.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class RepeatabilityTestViewModelValidator : DkdTestValidator<RepeatabilityTestViewModel>
    {
        public RepeatabilityTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true)
                .WithMessage("AllFieldsRequireVerification");

            // Applies only when RemoveEurametRangeCheck is false; an unset Minimum or Maximum
            // leaves that side open.
            RuleFor(x => x.TestLoad)
                .Must((x, l) => !x.IsEuramet || x.CurrentCertificate.RemoveEurametRangeCheck ||
                    (!x.Minimum.HasValue || l.GreaterThanOrAlmostEqual(x.Minimum.Value)) &&
                    (!x.Maximum.HasValue || l.LessThanOrAlmostEqual(x.Maximum.Value)))
                        .WithMessage("TestLoadOutsideRange");

            // Applies only when RemoveEurametRangeCheck is true, so just one range rule is active.
            // For example, readability 0.01 gives a lower bound of 1, and the upper bound is the
            // max capacity.
            RuleFor(x => x.TestLoad)
                .Must((x, l) => !x.IsEuramet || !x.CurrentCertificate.RemoveEurametRangeCheck ||
                    l.GreaterThanOrAlmostEqual(x.CurrentCertificate.Device.GetReadability() * 100d) &&
                    l.LessThanOrAlmostEqual(x.CurrentCertificate.Device.GetMaxCapacity()))
                        .WithMessage("TestLoadOutside100dRange");
            // The load value is ignored, so this rule fails whenever CmvIsValid is false.
            RuleFor(x => x.TestLoad)
                .Must((x, load) => x.CmvIsValid)
                .WithMessage("TestLoadCannotBeMade");


        }
    }

}
