/*
 * Checks a service recommendations view model with FluentValidation: every checklist answer must
 * be set, and a visit frequency is needed only while its input is enabled. Failures carry message
 * keys, not literal text. All the required-field rules share one key, so the user sees the same
 * message whichever field is empty.
 */
namespace NorreRo.Dimensioning.ViewModel.ServiceRecommendations
{
    using FluentValidation;

    public class ServiceRecommendationsValidator : DimensioningBaseTestValidator<ServiceRecommendationsViewModel>
    {
        public ServiceRecommendationsValidator()
        {
            // FluentValidation runs rules in the order they are declared, so errors are listed in
            // this field order.
            RuleFor(x => x.ConveyorBelt).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.ConveyorRollers).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.MeasuringSurface).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.SupportStructure).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.IncreasePmVisitsFrequency).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.PerformSoftwareUpdate).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.PerformComprehensivePm).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.PerformSystemCalibration).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.PerformMidReCertification).NotNull().WithMessage("AllFieldsMustHaveValueValidation");

            // The predicate gets the whole model and the property value. Null with
            // VisitFrequencyEnabled true fails; null with it false passes, so a disabled input
            // never blocks validation.
            RuleFor(x => x.VisitFrequency).Must((vm, p) => p.HasValue || !vm.VisitFrequencyEnabled)
                .WithMessage("VisitFrequencyCannotBeEmptyValidation");

            // The hardware answers follow the same null rule as the fields above.
            RuleFor(x => x.Dimensioner).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.Cables).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.Indicator).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.BarcodeReader).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.EmergencyStop).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.PhotoEye).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.Camera).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
            RuleFor(x => x.Scale).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
        }
    }
}
