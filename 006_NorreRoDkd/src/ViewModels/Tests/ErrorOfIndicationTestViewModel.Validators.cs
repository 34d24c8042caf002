/*
 * FluentValidation rules for the error-of-indication test. The whole test fails unless
 * IsFocusValid is true. Each reading item's TestLoad must lie within its optional Min/Max bounds
 * and needs CmvIsValid.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Dkd.Models;
using System.Windows;
using MT.CastleWindsor.Extensions;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Common;
using FluentValidation;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class ErrorOfIndicationTestViewModelValidator : DkdTestValidator<ErrorOfIndicationTestViewModel>
    {
        public ErrorOfIndicationTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
        }
    }
    public class ErrorOfIndicationTestViewModelReadingItemValidator : DkdReadingValidator<ErrorOfIndicationTestViewModel.ReadingItem, ErrorOfIndicationTestViewModel>
    {
        public ErrorOfIndicationTestViewModelReadingItemValidator()
        {
            // A null Min or Max skips that side of the check. Bounds are compared with the
            // AlmostEqual helpers rather than strict operators.
            RuleFor(x => x.TestLoad).Must((x, l) => (x.Min == null || l.GreaterThanOrAlmostEqual(x.Min.Value)) && (x.Max == null || l.LessThanOrAlmostEqual(x.Max.Value))).WithMessage("TestLoadOutsideRange");
            // The result depends only on CmvIsValid; the load value itself is ignored.
            RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid).WithMessage("TestLoadCannotBeMade");
        }
    }
}
