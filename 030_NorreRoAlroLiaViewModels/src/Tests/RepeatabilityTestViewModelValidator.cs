/*
 * FluentValidation rules for the repeatability test: every row must be verified, the number of
 * test points must lie within the certificate's minimum and maximum, and the test load must lie
 * between zero and maximum capacity, with near-equal values at either bound accepted.
 */
using FluentValidation;
using NorreRo.AlroLia.Common;
using PRIRONOR.Certificates.Common.Utils;
namespace NorreRo.AlroLia.ViewModels.Tests
{
    public class RepeatabilityTestViewModelValidator : AlroLiaTestValidator<RepeatabilityTestViewModel>
    {

        public RepeatabilityTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");

            RuleFor(x => x.TestPoints).Must((vm, value) => value >= vm.MinTestPoints && value <= vm.MaxTestPoints).WithMessage("TestPointsBetween3And10");

            RuleFor(x => x.TestLoad).Must((vm, x) => vm.TestLoad.GreaterThanOrAlmostEqual(0) && vm.TestLoad.LessThanOrAlmostEqual(vm.MaxCapacity)).WithMessage("TestLoadBetweenZeroAndCapacity");
        }

    }
}
