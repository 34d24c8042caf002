/*
 * Holds the tolerance choice for a calibration report: a standard tolerance and a custom-tolerance
 * flag. Both are enabled and required only when the selected services include legal certification
 * or legal verification. SetServices must be called with the current services to switch them on
 * and off. Both properties are validated against the same rule, and each revalidates when the
 * other changes, so fixing one clears the error icon on both.
 */
using Castle.Core.Logging;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Validators;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    public class TolerancesViewModel : HubValidableModel, ITolerancesViewModel
    {
        private AwiccServices _awiccServices;

        public ViewModelProperty<AwiccStandardTolerance> StandardTolerance { get; }
        public ViewModelProperty<bool> CustomTolerance { get; }

        public TolerancesViewModel(ILogger logger, MethodSelectionTranslations translation)
            : base(logger, translation)
        {
            StandardTolerance =
                new ViewModelProperty<AwiccStandardTolerance>
                    (ViewModelPropertyOptions.AfterChangeReasonOnly);

            CustomTolerance =
                new ViewModelProperty<bool>
                    (ViewModelPropertyOptions.AfterChangeReasonOnly);

            StandardTolerance.Must(
                x => TolerancesValid(),
                ChangeableString.Create(translation, x => x.StandardToleranceInvalid),
                OnErrorBehavior.SetErrorIcon);

            CustomTolerance.Must(
                x => TolerancesValid(),
                ChangeableString.Create(translation, x => x.CustomToleranceInvalid),
                OnErrorBehavior.SetErrorIcon);

            AddValidables(CustomTolerance, StandardTolerance);

            // Both start disabled until SetServices finds a legal service.
            StandardTolerance.IsEnabled =
                CustomTolerance.IsEnabled = false;

            // Needed because validity depends on both values; without it, ticking the custom box
            // would leave a stale error on the standard tolerance.
            StandardTolerance.ValidateAfterChangeOf(CustomTolerance);
            CustomTolerance.ValidateAfterChangeOf(StandardTolerance);
        }

        /// <summary>
        /// Example: with LegalVerification selected, StandardTolerance None and CustomTolerance
        /// false, this returns false and both fields show the error. Choosing any other standard
        /// tolerance or ticking custom makes it true. Outside legal services it always returns
        /// true.
        /// </summary>
        private bool TolerancesValid()
        {
            if(!IsLegalService())
                return true;

            return (AwiccStandardTolerance)StandardTolerance !=
                   AwiccStandardTolerance.None || (bool)CustomTolerance;
        }

        private bool IsLegalService()
        {
            return _awiccServices.HasFlag(AwiccServices.LegalCertification) ||
                   _awiccServices.HasFlag(AwiccServices.LegalVerification);
        }

        public void SetServices(AwiccServices services)
        {
            _awiccServices = services;

            if(IsLegalService())
            {
                StandardTolerance.IsEnabled =
                CustomTolerance.IsEnabled = true;
            }
            else
            {
                // Values are reset before the fields are disabled, so earlier legal tolerances are
                // not returned by GetTolerances.
                StandardTolerance.Value = AwiccStandardTolerance.None;
                CustomTolerance.Value = false;

                StandardTolerance.IsEnabled =
                    CustomTolerance.IsEnabled = false;
            }

            Validate();
        }

        public void Init(AwiccStandardTolerance standardTolerance, bool customTolerance)
        {
            if(!StandardTolerance.IsReadonly)
                StandardTolerance.Populate(standardTolerance);

            if(!CustomTolerance.IsReadonly)
                CustomTolerance.Populate(customTolerance);
        }

        public (AwiccStandardTolerance standardTolerance, bool customTolerance) GetTolerances()
        {
            return ((AwiccStandardTolerance)StandardTolerance,
                (bool)CustomTolerance);
        }
    }
}
