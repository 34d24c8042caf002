/*
 * Validates a single verification reading item. Its test load must lie within its optional Min and
 * Max, compared with tolerance, and its Cmv must be valid. When the changeover method is on, the
 * additive must also lie inclusively between AdditiveMin and AdditiveMax. Each failure reports a
 * message key.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class VerificationErrorOfIndicationTestViewModelReadingItemValidator : MiraCalBaseReadingValidator<VerificationErrorOfIndicationTestViewModel.VerificationReadingItem, ErrorOfIndicationTestViewModel, IDkdCertificate>
    {
        #region Constructors

        public VerificationErrorOfIndicationTestViewModelReadingItemValidator()
        {
            RuleFor(x => x.TestLoad).Must((x, l) => (!x.Min.HasValue || l.GreaterThanOrAlmostEqual(x.Min.Value)) && (!x.Max.HasValue || l.LessThanOrAlmostEqual(x.Max.Value)))
                .WithMessage("TestLoadOutsideRange");

            // These bounds are compared exactly, unlike the tolerant comparison used for the test
            // load range.
            RuleFor(x => x.Additive).Must((x, load) => load >= x.AdditiveMin && load <= x.AdditiveMax).When(x => x.UseChangeoverMethod)
                .WithMessage("AdditiveOutsideRange");

            RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid)
                .WithMessage("TestLoadCannotBeMade");
        }

        #endregion
    }
}
