/*
 * Validates a corner load test: readability must be positive and below Maximum, all fields must be
 * focus-verified, and the test load must fall within the optional Minimum and Maximum, allowing
 * rounding error.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.ViewModels.Tests
{
    public class CornerLoadTestViewModelValidator : CwPvTestValidator<CornerLoadTestViewModel>
    {
        public CornerLoadTestViewModelValidator()
        {
            RuleFor(x => x.Readability).Must((x, l) => l > 0 && l < x.Maximum);
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            RuleFor(x => x.TestLoad).Must((x, load) => (!x.Minimum.HasValue || load.GreaterThanOrAlmostEqual(x.Minimum.Value)) && (!x.Maximum.HasValue || load.LessThanOrAlmostEqual(x.Maximum.Value))).WithMessage("TestLoadOutsideRange");
        }
    }
}
