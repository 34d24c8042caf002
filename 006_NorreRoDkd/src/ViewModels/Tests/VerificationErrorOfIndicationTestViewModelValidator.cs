/*
 * Validates the verification test as a whole, rejecting it with the key
 * AllFieldsRequireVerification unless IsFocusValid is true.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class VerificationErrorOfIndicationTestViewModelValidator : MiraCalBaseTestValidator<VerificationErrorOfIndicationTestViewModel, IDkdCertificate>
    {
        #region Constructors

        public VerificationErrorOfIndicationTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true)
                .WithMessage("AllFieldsRequireVerification");
        }

        #endregion
    }
}
