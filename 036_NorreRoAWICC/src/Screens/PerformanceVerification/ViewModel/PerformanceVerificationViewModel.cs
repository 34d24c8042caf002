using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Commands.CompletePerformanceVerification;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Queries.GetPerformanceVerificationQuestions;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Extensions;

namespace NorreRo.AWICC.Screens.PerformanceVerification.ViewModel
{
    /// <summary>
    /// ViewModel del workflow de realización de la verificación de rendimiento
    /// </summary>
    public class PerformanceVerificationViewModel : HubValidableWizardViewModel
    {
        #region Fields

        /// <summary>
        /// Flag para controlar los disposes
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// ICOurier usado para obtener los datos de las preguntas de verificaion de rendimiento.
        /// </summary>
        private IRequestCourier _requestCourier;

        /// <summary>
        /// Factoría de ViewModels que se encarga de crear los respectivos ViewModels de cada tipo de pregunta de rendimiento
        /// </summary>
        private IPerformanceVerificationPanelViewModelFactory _performanceVerificationPanelViewModelFactory;

        /// <summary>
        /// Gestor de suscripciones a eventos de aplicación.
        /// </summary>
        private readonly IApplicationEventSubscriptionManager _eventSubscriptionManager;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Obtiene la lista de paneles de verificación de rendimiento presentes en la vista
        /// </summary>
        public ObservableCollection<IPerformanceVerificationPanelViewModel> Panels { get; } = new ObservableCollection<IPerformanceVerificationPanelViewModel>();

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor para inyección de dependencias
        /// </summary>
        /// <param name="logger"><see cref="ILogger"></see></param>
        /// <param name="requestCourier"><see cref="IRequestCourier"/></param>
        /// <param name="performanceVerificationPanelViewModelFactory"><see cref="IPerformanceVerificationPanelViewModelFactory"/></param>
        /// <param name="translations"><see cref="PerformanceVerificationTranslations"/></param>
        /// <param name="eventSubscriptionManager"><see cref="IApplicationEventSubscriptionManager"/></param>
        public PerformanceVerificationViewModel([NotNull] ILogger logger,                                                
                                                [NotNull] IRequestCourier requestCourier,
                                                [NotNull] IPerformanceVerificationPanelViewModelFactory performanceVerificationPanelViewModelFactory,
                                                [NotNull] PerformanceVerificationTranslations translations,
                                                [NotNull] IApplicationEventSubscriptionManager eventSubscriptionManager) : base(logger, translations)
        {
            this._requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            this._performanceVerificationPanelViewModelFactory = performanceVerificationPanelViewModelFactory ?? throw new ArgumentNullException(nameof(performanceVerificationPanelViewModelFactory));
            this._eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
        }

        #endregion 

        #region Methods

        /// <inheritdoc />
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // The answers are sent as a command; the step is accepted only when the result
            // succeeds. ConfigureAwait(true) keeps the continuation on the UI thread.
            var result = await this._requestCourier.Send(new CompletePerformanceVerificationCommand(CreateDto()), cancellationToken).ConfigureAwait(true);

            return result.IsSuccess;
        }

        /// <summary>
        /// Crear DTO con los datos actuales en los ViewModels.
        /// </summary>
        private PerformanceVerificationDto CreateDto()
        {            
            // The DTO is built from the current view models, so it reflects whatever the
            // technician has selected at the moment of the call.
            return new PerformanceVerificationDto( Panels.Select(this._performanceVerificationPanelViewModelFactory.CreateDto).ToList());
        }

        /// <inheritdoc />
        protected override async Task Init(CancellationToken cancellationToken)
        {
            // The subscription is made before loading, so a suspension during loading can save the
            // panels loaded so far; Dispose removes it.
            this._eventSubscriptionManager.Subscribe<AwiccCertificateSuspendedEvent>(this, this.OnSuspend);

            // Both Tap steps run only on a successful query; on failure Panels stays empty and
            // nothing is registered for validation. Panels are added in query order and registered
            // only after all of them exist.
            await this._requestCourier.Send(new GetPerformanceVerificationQuestionsQuery(), cancellationToken)
                .Tap(d =>
                    d.PanelQuestionItems.ForEach(p =>
                        Panels.Add(this._performanceVerificationPanelViewModelFactory.CreatePerformanceVerificationPanel(p, d.IsCompleted)))).Tap(() =>
                Panels.ForEach(p => this.AddValidables(p))).ConfigureAwait(true);
        }

        /// <summary>
        /// Al alertar de que se ha suspendido el escenario se guardará el estado.
        /// </summary>
        private Task OnSuspend(AwiccCertificateSuspendedEvent e, CancellationToken cancellationToken)
        {
            // On suspension the same command as Accept is sent, so current answers are saved even
            // if the step was never accepted; the result is not checked.
            return this._requestCourier.Send(new CompletePerformanceVerificationCommand(CreateDto()), cancellationToken);
        }

        #endregion Methods

        #region Dispose Methods

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    // Unsubscribing first stops a late suspension event from building a DTO out of
                    // panels that are being disposed.
                    this._eventSubscriptionManager.Unsubscribe<AwiccCertificateSuspendedEvent>(this);

                    foreach (var panel in this.Panels)
                    {
                        // Panels are removed from validation before disposal so the hub holds no
                        // disposed panel.
                        this.RemoveValidables(panel);
                        panel.Dispose();
                    }
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Dispose Methods
    }
}
