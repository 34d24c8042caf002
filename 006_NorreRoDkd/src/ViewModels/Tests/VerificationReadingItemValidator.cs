using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels.Tests
{
    /// <summary>
    /// A class designed for validating a verification reading item
    /// </summary>
    public class VerificationReadingItemValidator : MiraCalBaseReadingValidator<VerificationRepeatabilityTestViewModel.VerificationReadingItem, RepeatabilityTestViewModel, IDkdCertificate>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="VerificationReadingItemValidator"/> class.
        /// </summary>
        public VerificationReadingItemValidator()
        {
            // The additive must lie within the inclusive range from AdditiveMin to AdditiveMax.
            // This is checked only when the changeover method is in use, so without changeover any
            // additive value passes.
            RuleFor(x => x.Additive).Must((x, load) => load >= x.AdditiveMin && load <= x.AdditiveMax)
                .When(x => x.UseChangeoverMethod).WithMessage("AdditiveOutsideRange");
        }


    }
}
