/*
 * Defines the OIML repeatability reading, which only labels its tolerance with the MPE key, and
 * its validator. The validator's rule passes only when the tolerance component is null, so it
 * raises the OimlRepeatabilityAssessment message whenever a component is present.
 */
using FluentValidation;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core.Models;

namespace NorreRo.Acc.Models.Tolerance.Repeatability
{
    public class OimlRepeatabilityToleranceReading : ComplexToleranceReadingBase
    {
        public OimlRepeatabilityToleranceReading(IAccCertificate certificate, TestLoad testLoad, int testPoint) : base(certificate, testLoad, testPoint)
        {
            
        }

        public override string ToleranceTranslationKey
        {
            get { return "MPE"; }
        }
    }

    public class OimlRepeatabilityToleranceReadingValidator : ToleranceReadingBaseGenericValidator
        <OimlRepeatabilityToleranceReading, RepeatabilityTestViewModel>
    {
        public OimlRepeatabilityToleranceReadingValidator()
        {
                // The failure carries a Warning message type as its state, and it occurs whenever
                // any component is assigned.
                RuleFor(x => x.ToleranceComponent)
                .Equal((Tolerance.ToleranceBase)null)
                .WithState(x => MessageType.Warning)
                .WithMessage("OimlRepeatabilityAssessment");
        }
    }
}
