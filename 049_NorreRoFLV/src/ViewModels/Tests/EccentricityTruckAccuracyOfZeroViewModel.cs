/*
 * Validation for the truck variant of the eccentricity accuracy-of-zero step. The view model adds
 * no state of its own to the inherited base; all added behavior is the nested FluentValidation
 * validator, which checks the applied weight, indication, delta and result against the test
 * method.
 */
using System.Linq.Expressions;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    public class EccentricityTruckAccuracyOfZeroViewModel : EccentricityAccuracyOfZeroViewModelBase
	{
        /// <summary>
        /// Hands parent and title to the base constructor unchanged.
        /// </summary>
        public EccentricityTruckAccuracyOfZeroViewModel(EccentricityTestBaseViewModel parent, string title) : base(parent, title)
        {
        }

        public class EccentricityTruckAccuracyOfZeroViewModelValidator : BaseValidator<EccentricityTruckAccuracyOfZeroViewModel>
        {
            public EccentricityTruckAccuracyOfZeroViewModelValidator()
            {
                RuleFor(x => x.WeightAppliedAoz).NotEmpty().WithMessage("WeightAppliedAozRequired");
                // Rejects an applied weight that the inherited IsFinerThanReadability check flags.
                RuleFor(x => x.WeightAppliedAoz).Must((vm, x) => !vm.IsFinerThanReadability(x)).WithMessage("WeightAppliedAozTooFine");
                RuleFor(x => x.WeightAppliedAoz).Must((vm, x) => vm.WeightAppliedInRange(vm.WeightAppliedAoz)).WithMessage("WeightAppliedAozNotInRange");
                // A Fail result raises a warning rather than blocking; the message asks
                // whether to proceed.
                RuleFor(x => x.ResultAoz).Must((vm, x) => x != IndicationResult.Fail).WithState(x => MessageType.Warning).WithMessage("AOZFailedProceed");
                // Delta is required only under the Standard method; other methods may leave it
                // empty.
                RuleFor(x => x.DeltaAoz).NotEmpty().When(x => x.Method == FlvTestMethod.Standard).WithMessage("DeltaAozRequired");
                RuleFor(x => x.IndicationAoz).NotEmpty().WithMessage("IndicationAozRequired");
                // A negative indication gives a warning rather than an error, and the rule is
                // skipped entirely for the Optimized method.
                RuleFor(x => x.IndicationAoz).Must((c, val) => val.GreaterThanOrAlmostEqual(0)).When(x => x.Method != FlvTestMethod.Optimized).WithState(x => MessageType.Warning).WithMessage("NegativeIndication");
            }
        }
    }
}
