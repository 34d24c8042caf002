namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    using System;

    using FluentValidation;

    using NorreRo.Core.Common;

    /// <summary>
    /// validator for the system details window
    /// </summary>
    public class SystemDetailsViewModelValidator : BaseValidator<SystemDetailsViewModel>
    {
        /// <summary>
        /// Maximum length of the asset number.
        /// </summary>
        public const int AssetNumberMaxFieldLength = 50;

        /// <summary>
        /// Maximum length of the system name.
        /// </summary>
        public const int SystemNameMaxFieldLength = 40;

        /// <summary>
        /// region setting up the validations for this viewmodel
        /// </summary>
        public SystemDetailsViewModelValidator()
        {
            // do the validation for the system name
            RuleFor(x => x.SystemName).Must((vm, p) => (p ?? "").Length <= SystemNameMaxFieldLength).WithMessage("{0}", new Func<SystemDetailsViewModel, object>[]
                {
                    new Func<SystemDetailsViewModel, object>(x => string.Format(x.Translations["SystemDetailsSystemNameValidation"],SystemNameMaxFieldLength))
                });

            // do the validation for the asset number
            RuleFor(x => x.AssetNumber).Must((vm, p) => (p ?? "").Length <= AssetNumberMaxFieldLength).WithMessage("{0}", new Func<SystemDetailsViewModel, object>[]
                {
                    new Func<SystemDetailsViewModel, object>(x => string.Format(x.Translations["SystemDetailsAssetNumberValidation"],AssetNumberMaxFieldLength))
                });

            // do the validation for the additional dh
            RuleFor(x => x.AdditionalDimHeads).Must((vm, p) =>
                !vm.CurrentCertificate.Device.Configuration.IsEmpty).WithMessage("ConfigurationIsMissingValidation");
        }
    }
}
