/*
 * Adds three rules to the base test validator: the focus check must have passed, the test load
 * must sit within the optional bounds, and the load is rejected whenever CmvIsValid is false.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels.Tests
{
	public class CustomerRepeatabilityTestViewModelValidator : MiraCalBaseTestValidator<CustomerRepeatabilityTestViewModel, IDkdCertificate>
    {
        public CustomerRepeatabilityTestViewModelValidator()
            : base()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            // A null Minimum or Maximum leaves that side unchecked.
            RuleFor(x => x.TestLoad).Must((x, l) => (!x.Minimum.HasValue || l.GreaterThanOrAlmostEqual(x.Minimum.Value)) &&
                                                     (!x.Maximum.HasValue || l.LessThanOrAlmostEqual(x.Maximum.Value))).WithMessage("TestLoadOutsideRange");
            // The load value is ignored here; the rule only attaches the CmvIsValid failure to
            // TestLoad.
            RuleFor(x => x.TestLoad).Must((x, load) => x.CmvIsValid).WithMessage("TestLoadCannotBeMade");
        }
    }
}
