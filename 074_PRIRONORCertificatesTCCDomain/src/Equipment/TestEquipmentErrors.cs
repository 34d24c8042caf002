/*
 * Builds the validation error reported when no micrometer is selected.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment
{
    public static class TestEquipmentErrors
    {
        public static ValidationError MicrometerMustBeSelected()
        {
            // The error code is the method name, so renaming the method changes the code callers
            // see.
            return ValidationError.Create(
                propertyName: null,
                errorMessage: "Micrometer must be selected",
                errorCode: nameof(MicrometerMustBeSelected),
                attemptedValue: null,
                severity: DDD.Core.Application.Validation.ErrorSeverity.Error);
        }
    }
}
