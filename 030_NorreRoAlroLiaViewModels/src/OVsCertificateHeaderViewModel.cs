/*
 * Header view model that fills two display strings from Translations. ToleranceSpecification is
 * looked up by the certificate type's ToString text, and ApplicableTolerance by the tolerance
 * type. Initialization sets both once, then repeats the lookup on every change to the Translations
 * collection, but only when a certificate type is present.
 */
using System.Collections.Specialized;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{

    public class OVsCertificateHeaderViewModel : CertificateHeaderViewModel<IOVscCertificate>
        {
            public OVsCertificateHeaderViewModel(MiraCalBaseViewModel<IOVscCertificate> viewModel, string screenName)
               : base(viewModel, screenName)
            {
            }

            public override void InitializeViewModel()
            {
                base.InitializeViewModel();
                // Guards the ToString call in UpdateTranslationsLocal; with no certificate type,
                // neither string is set and no handler is attached.
                if (TypedViewModel.CurrentCertificate.VehicleScaleCertificateType != null)
                {
                    UpdateTranslationsLocal();
                    Translations.CollectionChanged += TranslationsCollectionChanged;
                }
            }

            /// <summary>
            /// Any add, remove or replace in Translations refreshes both strings.
            /// </summary>
            private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                UpdateTranslationsLocal();
            }

            private void UpdateTranslationsLocal()
            { 
                ToleranceSpecification =
                    Translations[TypedViewModel.CurrentCertificate.VehicleScaleCertificateType.ToString()];

                switch (TypedViewModel.CurrentCertificate.VehicleScaleApplicableOimlToleranceType)
                {
                    case VehicleScaleApplicableOIMLToleranceTypes.InitialVerification:
                        ApplicableTolerance = Translations["InitialVerification"];
                        break;
                    case VehicleScaleApplicableOIMLToleranceTypes.InService:
                        ApplicableTolerance = Translations["InService"];
                        break;
                    // Any tolerance type other than the two named cases, including
                    // CustomerSpecification, uses the CustomerSpecification text.
                    default:
                        ApplicableTolerance = Translations["CustomerSpecification"];
                        break;
                }
            }

            public string ToleranceSpecification { get; set; }

            public string ApplicableTolerance { get; set; }
        }
}
