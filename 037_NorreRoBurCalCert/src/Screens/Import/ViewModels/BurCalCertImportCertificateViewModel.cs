/*
 * Specialises the shared certificate-import view model for this certificate type. It skips the
 * base class's own loading and instead receives the certificate list and the preselected id from
 * its owner through InitializeCertificates. It labels the list with a screen-specific caption, and
 * ChangeSelection lets the owner move the selection to a given certificate id.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.CommonUi.ScreenElements.ImportCertificate;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.BurCalCert.Screens.Import.ViewModels
{
    public class BurCalCertImportCertificateViewModel : ImportCertificateViewModel
    {
        public BurCalCertImportCertificateViewModel(IRequestCourier courier,
                                                    ICertificateImportViewModelFactory vmFactory,
                                                    ImportScreenTranslations translations,
                                                    ILogger logger,
                                                    CertificatesImportTranslations importCertTranslations)
        : base(courier, vmFactory, logger, importCertTranslations)
        {
            // The screen translations are checked here because only this class uses them, for the
            // label below.
            if (translations == null)
            {
                throw new ArgumentNullException(nameof(translations));
            }
            CertificatesLabel = ChangeableString.Create(translations.CertificatesForThisDevice);
        }

        public override IChangeableString CertificatesLabel { get; }

        protected override Task LoadCertificates(CancellationToken cancellationToken)
        {
            return Task.CompletedTask; // Certificates are loaded by controller with response
        }
        
        public void InitializeCertificates(ImportCertificatesDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Unpacks the dto into the base overload, passing the preselected id together with the
            // list.
            InitializeCertificates(dto.SelectedCertificateId, dto.Certificates);
        }

        public void ChangeSelection(Lockable<string> selectedCertificateId = default)
        {
            // The previous selection is cleared first, so nothing stays selected if no certificate
            // has the requested id. For example, with A selected and B requested, A loses its
            // IsSelected flag and B becomes SelectedModel with IsSelected set to true.
            SelectedModel.Value?.IsSelected.SetValue(false);
            SelectedModel.SetValue(null);
            // If several certificates share the id, FirstOrDefault picks the first one in list
            // order.
            CertificateImportModel match = CertificatesToImport.FirstOrDefault(c => c.CertificateId == selectedCertificateId.Value);
            if (match != null)
            {
                SelectedModel.SetValue(match);
                SelectedModel.Value.IsSelected.SetValue(true);
            }
        }
    }
}
