/*
 * Checks the contact fields on the final report screen using FluentValidation rules. The name is
 * required, while phone and email are checked only when filled in. Every failure shows a
 * translated message with the length limit inserted.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using FluentValidation;
using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.ViewModels.Dcsr
{
    /// <summary>
    /// A FluentValidator class for the contact data
    /// </summary>
    public class DcsrFinalViewModelValidator<TViewModel, TCertificate> : MiraCalBaseValidator<TViewModel>
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        where TViewModel : DcsrFinalViewModel<TCertificate>
    {

        public DcsrFinalViewModelValidator()
        {
            // A null name and a name outside 1 to 25 characters give the same `ContactNameRange`
            // text formatted with 25. An empty string fails the length check.
            RuleFor(x => x.ContactName).NotNull()
                .WithMessage("{0}", vm => string.Format(vm.Translations["ContactNameRange"], 25))
                .Length(1, 25)
                .WithMessage("{0}", vm => string.Format(vm.Translations["ContactNameRange"], 25));

            // The `When` condition skips null or empty phones, so in practice only the
            // 30-character maximum applies. For example, a 31-character phone gets `PhoneRange`
            // formatted with 30.
            RuleFor(x => x.ContactPhone)
                .Length(1, 30)
                .When(s => !string.IsNullOrEmpty(s.ContactPhone))
                .WithMessage("{0}", vm => string.Format(vm.Translations["PhoneRange"], 30));

            // Email follows the same pattern as phone, with a 50-character maximum and the
            // `EmailRange` text.
            RuleFor(x => x.ContactEmail)
                .Length(1, 50)
                .When(s => !string.IsNullOrEmpty(s.ContactEmail))
                .WithMessage("{0}", vm => string.Format(vm.Translations["EmailRange"], 50));
        }
    }
}
