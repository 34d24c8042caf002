/*
 * Builds the certificate header. The title follows the translated certificate name from
 * construction on. The subtitle and certificate id are loaded in Initialize by sending a
 * certificate-info query through the request courier. The subtitle chooses the volumetric or
 * coulometric translation by certificate mode and stays tied to the translations like the title.
 * Until that query succeeds, CertificateSubtitle and CertificateId stay null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Certificate.Queries;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.Master.ViewModels
{
    public class TccHeaderContentModel : ViewModel, IHeaderContent, IInitializable
    {
        private readonly MasterTranslations _translations;
        private readonly IRequestCourier _courier;

        public TccHeaderContentModel(MasterTranslations translations, IRequestCourier requestCourier)
        {
            this._translations = translations.ThrowIfNull(nameof(translations));
            this._courier = requestCourier.ThrowIfNull(nameof(requestCourier));
            this.CertificateTitle =
                ChangeableString.Create(translations, x => x.CertificateName);
            // The content title starts as an empty HeaderContentTitleModel; this class never calls
            // SetTitle on it.
            this.ContentTitle = new HeaderContentTitleModel();
        }

        public virtual IHeaderContentTitle ContentTitle { get; }

        public IChangeableString CertificateTitle { get; }

        public string CertificateId { get; private set; }

        public IChangeableString CertificateSubtitle { get; private set; }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            await this._courier
                .Send(new GetCertificateInfoQuery(), cancellationToken)
                .Tap(certInfo =>
                {
                    // Any mode other than Volumetric gets the coulometric subtitle. If the query
                    // fails, Tap is skipped and both properties keep their previous values.
                    this.CertificateSubtitle = ChangeableString.Create(this._translations, x =>
                        certInfo.CertificateMode == TitratorCertificateMode.Volumetric
                            ? x.VolumetricSubtitle
                            : x.CoulometricSubtitle);

                    this.CertificateId = certInfo.CertificateId;
                })
                .ConfigureAwait(false);
        }
    }
}
