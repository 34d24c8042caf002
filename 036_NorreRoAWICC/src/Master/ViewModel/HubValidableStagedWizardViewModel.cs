/*
 * Base class for wizard screens whose header title depends on the certificate stage. Init queries
 * the current stage, stores it in Stage and sets the header's content title. For AsFound or
 * AsLeft, the translated StageTitle format is filled with the screen title and the stage label;
 * any other stage shows the plain title. Subclasses reuse RequestCourier for their own queries.
 */
namespace NorreRo.AWICC.Master.ViewModel
{
    using Castle.Core.Logging;
    using CSharpFunctionalExtensions;
    using NorreRo.Common.Domain.Common.ValueObjects;
    using NorreRo.Engine.ViewModels.Wizard;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.WPF.MVVM;
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;

    public abstract class HubValidableStagedWizardViewModel : HubValidableWizardViewModel
    {
        private readonly IHeaderModel _headerModel;
        private readonly MasterTranslations _masterTranslations;
        private readonly string _title;

        protected HubValidableStagedWizardViewModel(
            IHeaderModel headerModel,
            ILogger logger,
            IRequestCourier requestCourier,
            MasterTranslations masterTranslations,
            string title)
            : base(logger, masterTranslations)
        {
            _headerModel = headerModel ?? throw new ArgumentNullException(nameof(headerModel));
            this.RequestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _masterTranslations = masterTranslations ?? throw new ArgumentNullException(nameof(masterTranslations));
            _title = title ?? throw new ArgumentNullException(nameof(title));
        }

        /// <summary>
        /// This stays null until Init succeeds, then holds the stage name returned by the query.
        /// </summary>
        public string Stage { get; private set; }

        protected IRequestCourier RequestCourier { get; }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // Tap runs only on a successful result, so if the query fails both Stage and the
            // header title are left as they were.
            await this.RequestCourier.Send(new GetCertificateStageQuery(), cancellationToken)
                .Tap(stage =>
                {
                    this.Stage = stage;

                    // For example, a screen titled "Eccentricity" at the AsLeft stage formats
                    // StageTitle with the title as argument 0 and the AsLeft label as argument 1.
                    // Both stage cases build changeable strings over the translations, while the
                    // fallback wraps only _title.
                    var pageTitle = stage switch
                    {
                        var certificateStage when certificateStage == CertificateStage.AsFound.Name =>
                            ChangeableString.Create(_masterTranslations,
                                c => string.Format(CultureInfo.CurrentCulture,
                                    c.StageTitle, _title, c.AsFound)),
                        var certificateStage when certificateStage == CertificateStage.AsLeft.Name =>
                            ChangeableString.Create(_masterTranslations,
                                c => string.Format(CultureInfo.CurrentCulture,
                                    c.StageTitle, _title, c.AsLeft)),
                        _ => ChangeableString.Create(_title)
                    };

                    _headerModel.SetContentTitle(pageTitle);
                })
                .ConfigureAwait(false);
        }
    }
}
