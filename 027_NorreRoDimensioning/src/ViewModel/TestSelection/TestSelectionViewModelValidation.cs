/*
 * Validates the test selection screen. At least one of the six tests must be Yes. When dimensional
 * accuracy is Yes, its test count must be present and lie between the two constants, inclusive.
 */
using NorreRo.Core.Common;
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel.TestSelection
{
    public class TestSelectionViewModelValidation : BaseValidator<TestSelectionViewModel>
    {
        public TestSelectionViewModelValidation()
        {
            // The list value p is not used; the check reads the view model's six selections.
            RuleFor(x => x.YesNoOptionList)
                .Must((vm, p) =>
                    vm.SystemConditionSelection == YesNoNaOption.Yes ||
                    vm.ServiceRecommendationsSelection == YesNoNaOption.Yes ||
                    vm.DimensionalPerformanceSelection == YesNoNaOption.Yes ||
                    vm.DimensionalAccuracySelection == YesNoNaOption.Yes ||
                    vm.FieldOfViewClippingSelection == YesNoNaOption.Yes ||
                    vm.AdditionalTestingProceduresSelection == YesNoNaOption.Yes
                    )
                .WithMessage("AtLeastOneTestMustBeSelectedValidation");

            // For example, accuracy Yes with a count of 0 or null fails and 2 passes, while
            // accuracy No passes whatever the count. The message is the translated text formatted
            // with the minimum and maximum.
            RuleFor(x => x.DimensionalAccuracyTestCount)
                .Must((vm, p) => vm.DimensionalAccuracySelection != YesNoNaOption.Yes ||
                                 (p.HasValue && p >= DimensionalAccuracyTestCountMin && p <= DimensionalAccuracyTestCountMax))
                .WithMessage("{0}",
                vm => $"{string.Format(vm.Translations["DimensionalAccuracyTestCountValidation"],DimensionalAccuracyTestCountMin, DimensionalAccuracyTestCountMax)}");
        }

        public const double DimensionalAccuracyTestCountMin = 1;

        public const double DimensionalAccuracyTestCountMax = 3;
    }
}
