/*
 * Fills two header texts for vehicle scale certificates from the translation table. The first is
 * the certificate type's own translation, and the second is a label for the applicable tolerance.
 * When the certificate has a type, both texts are computed after base initialization. They are
 * recomputed whenever the translations collection changes, so they follow a language switch.
 */
using System.Collections.Specialized;
using PRIRONOR.Certificates.VSC.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.Vsc.ViewModels
{
    public class VscCertificateHeaderViewModel : CertificateHeaderViewModel<IVsCertificate>
    {
        public VscCertificateHeaderViewModel(MiraCalBaseViewModel<IVsCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            if (this.TypedViewModel.CurrentCertificate.VehicleScaleCertificateType != null)
            {
                UpdateTranslationsLocal();
                // Subscribed only when a type is set, since the local update calls ToString on
                // that type.
                this.Translations.CollectionChanged += TranslationsCollectionChanged;
            }
        }

        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        private void UpdateTranslationsLocal()
        {
            this.ToleranceSpecification = this.Translations[TypedViewModel.CurrentCertificate.VehicleScaleCertificateType.ToString()];
            // The label depends on both values. Maintenance tolerance reads Maintenance on an
            // acceptance certificate and InService otherwise. Acceptance tolerance reads
            // Acceptance or InitialInspection. Any other or missing tolerance type falls back to
            // CustomerSpecification.
            var isAcceptance = TypedViewModel.CurrentCertificate.VehicleScaleCertificateType ==
                               VehicleScaleCertificateTypes.Acceptance;
            var tolerance = this.TypedViewModel.CurrentCertificate.VehicleScaleApplicableToleranceType;
            if (tolerance != null)
            {
                switch (tolerance.Value)
                {
                    case VehicleScaleApplicableToleranceTypes.MaintenanceTolerance:
                        this.ApplicableTolerance = isAcceptance ? this.Translations["Maintenance"] : this.Translations["InService"];
                        break;
                    case VehicleScaleApplicableToleranceTypes.AcceptanceTolerances:
                        this.ApplicableTolerance = isAcceptance ? this.Translations["Acceptance"] : this.Translations["InitialInspection"];
                        break;
                    default:
                        this.ApplicableTolerance = this.Translations["CustomerSpecification"];
                        break;
                }
            }
            else
            {
                this.ApplicableTolerance = this.Translations["CustomerSpecification"];
            }
        }

        /// <summary>
        /// These plain auto-properties raise no change notice, so a binding only shows new texts if
        /// it reads them again.
        /// </summary>
        public string ToleranceSpecification { get; set; }

        public string ApplicableTolerance { get; set; }
    }
}
