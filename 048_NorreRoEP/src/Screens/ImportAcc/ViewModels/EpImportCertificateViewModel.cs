/*
 * Import-certificate view model for the EP screen. It changes the common import view model in two
 * ways: it uses its own label for the certificate list, and it adds a selection rule that rejects
 * a certificate that is selected but not finished.
 */
using System;
using JetBrains.Annotations;
using NorreRo.CommonUi.ScreenElements.ImportCertificate;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.ImportAcc.ViewModels
{
    public class EpImportCertificateViewModel : ImportCertificateViewModel
    {
        private readonly ImportAccTranslations _accImportTranslations;
        public EpImportCertificateViewModel([NotNull] ILogger logger, [NotNull] IRequestCourier courier,
            [NotNull] ICertificateImportViewModelFactory vmFactory, [NotNull] ImportAccTranslations accImportTranslations,
            [NotNull] CertificatesImportTranslations translations) : base(courier, vmFactory, logger, translations)
        {
            _accImportTranslations = accImportTranslations ?? throw new ArgumentNullException(nameof(accImportTranslations));
            // The label is built once, here in the constructor, and backs the get-only override
            // below.
            CertificatesLabel = ChangeableString.Create(_accImportTranslations.AccCertificates);
        }

        public override IChangeableString CertificatesLabel { get; }

        protected override void ConfigureNotifiables()
        {
            // The rule fails only when a certificate is selected but not finished. It holds when
            // nothing is selected, when the item is unselected (false or null), or when the item
            // is selected and Finished is true.
            SelectedModel.NotifyMust(x => x == null || x.IsSelected != true || (x.IsSelected == true && x.Finished),
                ChangeableString.Create(_accImportTranslations.IncompleteCertificateSelected));

            // Without this registration the rule above would not be tracked along with the other
            // notifiables.
            AddNotifiables(SelectedModel);
        }
    }
}
