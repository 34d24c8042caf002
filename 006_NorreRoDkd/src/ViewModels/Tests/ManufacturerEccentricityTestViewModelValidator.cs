/*
 * Validates the manufacturer eccentricity test: IsFocusValid and CmvIsValid must hold, and only
 * Euramet tests get a TestLoad range check, picked by the certificate's RemoveEurametRangeCheck
 * flag.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class ManufacturerEccentricityTestViewModelValidator: DkdTestValidator<ManufacturerEccentricityTestViewModel> {
        public ManufacturerEccentricityTestViewModelValidator() {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            // Applies only to Euramet tests with the flag off: the load must lie within the
            // optional Minimum/Maximum, and a null bound is skipped.
            RuleFor(x => x.TestLoad).Must((x, l) => { return (!x.IsEuramet) || x.CurrentCertificate.RemoveEurametRangeCheck || (((x.Minimum == null) || l.GreaterThanOrAlmostEqual(x.Minimum.Value)) && ((x.Maximum == null) || l.LessThanOrAlmostEqual(x.Maximum.Value))); }).WithMessage("TestLoadOutsideRange");
            // Applies only to Euramet tests with the flag on: the load must lie from 100 times
            // readability up to maximum capacity, so readability 0.1 gives a floor of 10.
            RuleFor(x => x.TestLoad).Must((x, l) => { return !x.IsEuramet || !x.CurrentCertificate.RemoveEurametRangeCheck || (l.GreaterThanOrAlmostEqual(x.CurrentCertificate.Device.GetReadability() * 100d) && l.LessThanOrAlmostEqual(x.CurrentCertificate.Device.GetMaxCapacity())); }).WithMessage("TestLoadOutside100dRange");
            RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid)
                .WithMessage("TestLoadCannotBeMade");
        }
    }
}
