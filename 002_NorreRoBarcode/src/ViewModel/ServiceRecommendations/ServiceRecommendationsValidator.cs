/*
 * Validates the service recommendations form with FluentValidation. Each of the nine answer
 * properties must be non-null, and all of them share one "all fields must have a value" message.
 * The visit frequency has a separate rule because it is required only while the view model enables
 * it.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Barcode.ViewModel.ServiceRecommendations
{
    public class ServiceRecommendationsValidator : BaseValidator<ServiceRecommendationsViewModel>
    {
        public ServiceRecommendationsValidator()
        {
            this.RuleFor(x => x.Cables).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            this.RuleFor(x => x.Camera).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            this.RuleFor(x => x.BarcodeReader).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            this.RuleFor(x => x.Lighting).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation); ;
            this.RuleFor(x => x.IncreasePmVisitsFrequency).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            this.RuleFor(x => x.PerformSoftwareUpdate).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            this.RuleFor(x => x.PerformComprehensivePm).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            this.RuleFor(x => x.PerformSystemCalibration).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            this.RuleFor(x => x.PerformBackup).NotNull().WithMessage(MeasurementValidationMessages.AllFieldsMustHaveValueValidation);;
            // Passes when a frequency is chosen or the field is disabled. For example,
            // IncreasePmVisitsFrequency set to No with no frequency passes, while Yes with no
            // frequency fails with the visit-frequency message.
            this.RuleFor(x => x.VisitFrequency).Must((vm, p) => p.HasValue || !vm.VisitFrequencyEnabled).WithMessage(MeasurementValidationMessages.VisitFrequencyCannotBeEmptyValidation);
        }
    }
}
