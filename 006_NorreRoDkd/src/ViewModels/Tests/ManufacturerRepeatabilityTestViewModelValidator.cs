/*
 * Validates the manufacturer repeatability test view model: focus must be verified, and CmvIsValid
 * must hold for any certificate. On Euramet certificates the test load must lie within Minimum and
 * Maximum, or, when the certificate removes that range check, between 100 times the readability
 * and the maximum capacity of the max range.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.Dkd.Models;
using System.Linq;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class ManufacturerRepeatabilityTestViewModelValidator : MiraCalBaseTestValidator<ManufacturerRepeatabilityTestViewModel, IDkdCertificate>
    {
        #region Constructors

        public ManufacturerRepeatabilityTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            // A missing Minimum or Maximum leaves that side unchecked, and the almost-equal
            // comparisons accept values just at a limit.
            RuleFor(x => x.TestLoad).Must((x, l) => !x.IsEuramet || x.CurrentCertificate.RemoveEurametRangeCheck || ((!x.Minimum.HasValue || l.GreaterThanOrAlmostEqual(x.Minimum.Value)) && (!x.Maximum.HasValue || l.LessThanOrAlmostEqual(x.Maximum.Value)))).WithMessage("TestLoadOutsideRange");
            // For example, a readability of 0.1 gives a lower limit of 10.
            RuleFor(x => x.TestLoad).Must((x, l) => !x.IsEuramet || !x.CurrentCertificate.RemoveEurametRangeCheck || (l.GreaterThanOrAlmostEqual(x.CurrentCertificate.Device.GetReadability(RangeOption.Max) * 100D) && (l.LessThanOrAlmostEqual(x.CurrentCertificate.Device.GetMaxCapacity(RangeOption.Max))))).WithMessage("TestLoadOutside100dRange");
            RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid).WithMessage("TestLoadCannotBeMade");
        }

        #endregion Constructors
    }
}
