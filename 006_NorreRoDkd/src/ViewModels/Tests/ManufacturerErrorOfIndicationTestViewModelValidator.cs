/*
 * Validation rules for the manufacturer error-of-indication test: the test as a whole must report
 * IsFocusValid, and each reading must have a test load inside its optional Min and Max bounds and
 * a true CmvIsValid.
 */
namespace NorreRo.Dkd.ViewModels.Tests
{
    using FluentValidation;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Dkd.Models;

    using PRIRONOR.Certificates.Common.Utils;
    public class ManufacturerErrorOfIndicationTestViewModelValidator : MiraCalBaseTestValidator<ManufacturerErrorOfIndicationTestViewModel, IDkdCertificate>
    {
        public ManufacturerErrorOfIndicationTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
        }
    }

    public class ManufacturerErrorOfIndicationTestViewModelReadingItemValidator : MiraCalBaseReadingValidator<ManufacturerErrorOfIndicationTestViewModel.ManufacturerReadingItem, ErrorOfIndicationTestViewModel, IDkdCertificate>
    {
        public ManufacturerErrorOfIndicationTestViewModelReadingItemValidator()
        {
            // Each bound is checked only when it has a value, and almost-equal comparisons let a
            // load that matches a bound within tolerance pass.
            RuleFor(x => x.TestLoad).Must((x, l) => (!x.Min.HasValue || l.GreaterThanOrAlmostEqual(x.Min.Value)) && (!x.Max.HasValue || l.LessThanOrAlmostEqual(x.Max.Value))).WithMessage("TestLoadOutsideRange");
            // The load value itself is not inspected here; the rule fails whenever the reading
            // reports CmvIsValid as false.
            RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid).WithMessage("TestLoadCannotBeMade");
        }
    }
}
