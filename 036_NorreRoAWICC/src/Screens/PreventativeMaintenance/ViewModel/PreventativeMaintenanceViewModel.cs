/*
 * Drives a wizard screen whose preventative-maintenance record is split across thirteen injected
 * section view models, which are registered with the base class as validables and notifiables and
 * then disposed together. Init subscribes to a certificate-suspended event, sends a query for the
 * stored DTO, and passes that same DTO to every section's Initialize concurrently before
 * re-raising IsValid and validating. Accept and the suspended-event handler both assemble a DTO
 * from every section's CreateDto and send it in a complete command through the request courier.
 * IsValid is true only when the base check and all thirteen sections report valid. Dispose undoes
 * the constructor's registrations and the Init subscription, then disposes the sections.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections;
using NorreRo.OBNEFEN.Screens.PreventativeMaintenance.ViewModel.Sections;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.Complete;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenance;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
// ReSharper disable InheritdocConsiderUsage

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel
{
    /// <summary>
    /// Extends the base wizard's own validation with the thirteen sections. A new section must be
    /// wired into the constructor, both registration lists, CreateDto, Init, IsValid and Dispose,
    /// or the steps it is left out of will skip it.
    /// </summary>
    public class PreventativeMaintenanceViewModel : HubValidableWizardViewModel
    {
        #region FIELDS

        /// <summary>
        /// Set on the first Dispose call, so the sections are unregistered and disposed at most
        /// once even if Dispose is called again.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Carries the query sent in Init and the complete command sent in Accept and OnSuspend;
        /// every load and save of this screen goes through it.
        /// </summary>
        private readonly IRequestCourier _requestCourier;
        private readonly IScreenElementFactory _screenElementFactory;
        /// <summary>
        /// Holds the subscription that Init makes for this instance, which Dispose removes again.
        /// </summary>
        private readonly IApplicationEventSubscriptionManager _eventSubscriptionManager;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Each section property is assigned once in the constructor and never reassigned, so Init,
        /// CreateDto, IsValid and Dispose all work on the same instances.
        /// </summary>
        public CoversGuardsSectionViewModel CoversGuardsSectionViewModel { get; }
        public ElectricalSystemSectionViewModel ElectricalSystemSectionViewModel { get; }
        public EquipmentSafetySectionViewModel EquipmentSafetySectionViewModel { get; }
        public PneumaticsSectionViewModel PneumaticsSectionViewModel { get; }
        public ProductHandlingSectionViewModel ProductHandlingSectionViewModel { get; }
        public RecommendationsSectionViewModel RecommendationsSectionViewModel { get; }
        public SafetySectionViewModel SafetySectionViewModel { get; }
        public SensorsAlarmsSectionViewModel SensorsAlarmsSectionViewModel { get; }
        public ServiceRecommendationSectionViewModel ServiceRecommendationSectionViewModel { get; }
        public SoftwareSectionViewModel SoftwareSectionViewModel { get; }
        public SortingDeviceSectionViewModel SortingDeviceSectionViewModel { get; }
        public SupportFrameSectionViewModel SupportFrameSectionViewModel { get; }
        public WeighingComponentsSectionViewModel WeighingComponentsSectionViewModel { get; }

        #endregion PROPERTIES

        #region CONSTRUCTORS

        /// <summary>
        /// Logger and translations go to the base constructor. Every other dependency is
        /// null-checked here, so a missing one fails at construction instead of on first use.
        /// </summary>
        public PreventativeMaintenanceViewModel(ILogger logger,
                                                IRequestCourier requestCourier,
                                                IScreenElementFactory screenElementFactory,
                                                IApplicationEventSubscriptionManager eventSubscriptionManager,
                                                CoversGuardsSectionViewModel coversGuardsSectionViewModel,
                                                ElectricalSystemSectionViewModel electricalSystemSectionViewModel,
                                                EquipmentSafetySectionViewModel equipmentSafetySectionViewModel,
                                                PneumaticsSectionViewModel pneumaticsSectionViewModel,
                                                ProductHandlingSectionViewModel productHandlingSectionViewModel,
                                                RecommendationsSectionViewModel recommendationsSectionViewModel,
                                                SafetySectionViewModel safetySectionViewModel,
                                                SensorsAlarmsSectionViewModel sensorsAlarmsSectionViewModel,
                                                ServiceRecommendationSectionViewModel serviceRecommendationSectionViewModel,
                                                SoftwareSectionViewModel softwareSectionViewModel,
                                                SortingDeviceSectionViewModel sortingDeviceSectionViewModel,
                                                SupportFrameSectionViewModel supportFrameSectionViewModel,
                                                WeighingComponentsSectionViewModel weighingComponentsSectionViewModel,
                                                PreventativeMaintenanceTranslations translations)
            : base(logger, translations)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            CoversGuardsSectionViewModel = coversGuardsSectionViewModel ?? throw new ArgumentNullException(nameof(coversGuardsSectionViewModel));
            ElectricalSystemSectionViewModel = electricalSystemSectionViewModel ?? throw new ArgumentNullException(nameof(electricalSystemSectionViewModel));
            EquipmentSafetySectionViewModel = equipmentSafetySectionViewModel ?? throw new ArgumentNullException(nameof(equipmentSafetySectionViewModel));
            PneumaticsSectionViewModel = pneumaticsSectionViewModel ?? throw new ArgumentNullException(nameof(pneumaticsSectionViewModel));
            ProductHandlingSectionViewModel = productHandlingSectionViewModel ?? throw new ArgumentNullException(nameof(productHandlingSectionViewModel));
            RecommendationsSectionViewModel = recommendationsSectionViewModel ?? throw new ArgumentNullException(nameof(recommendationsSectionViewModel));
            SafetySectionViewModel = safetySectionViewModel ?? throw new ArgumentNullException(nameof(safetySectionViewModel));
            SensorsAlarmsSectionViewModel = sensorsAlarmsSectionViewModel ?? throw new ArgumentNullException(nameof(sensorsAlarmsSectionViewModel));
            ServiceRecommendationSectionViewModel = serviceRecommendationSectionViewModel ?? throw new ArgumentNullException(nameof(serviceRecommendationSectionViewModel));
            SoftwareSectionViewModel = softwareSectionViewModel ?? throw new ArgumentNullException(nameof(softwareSectionViewModel));
            SortingDeviceSectionViewModel = sortingDeviceSectionViewModel ?? throw new ArgumentNullException(nameof(sortingDeviceSectionViewModel));
            SupportFrameSectionViewModel = supportFrameSectionViewModel ?? throw new ArgumentNullException(nameof(supportFrameSectionViewModel));
            WeighingComponentsSectionViewModel = weighingComponentsSectionViewModel ?? throw new ArgumentNullException(nameof(weighingComponentsSectionViewModel));

            // Registers all thirteen sections as validables with the base class. RemoveValidables
            // in Dispose must receive the same set so that no section stays registered after
            // disposal.
            AddValidables(CoversGuardsSectionViewModel,
                          ElectricalSystemSectionViewModel,
                          EquipmentSafetySectionViewModel,
                          PneumaticsSectionViewModel,
                          ProductHandlingSectionViewModel,
                          RecommendationsSectionViewModel,
                          SafetySectionViewModel,
                          SensorsAlarmsSectionViewModel,
                          ServiceRecommendationSectionViewModel,
                          SoftwareSectionViewModel,
                          SortingDeviceSectionViewModel,
                          SupportFrameSectionViewModel,
                          WeighingComponentsSectionViewModel);

            // The notifiable registration mirrors the validable one. Dispose likewise undoes it
            // with the same thirteen sections.
            AddNotifiables(CoversGuardsSectionViewModel,
                           ElectricalSystemSectionViewModel,
                           EquipmentSafetySectionViewModel,
                           PneumaticsSectionViewModel,
                           ProductHandlingSectionViewModel,
                           RecommendationsSectionViewModel,
                           SafetySectionViewModel,
                           SensorsAlarmsSectionViewModel,
                           ServiceRecommendationSectionViewModel,
                           SoftwareSectionViewModel,
                           SortingDeviceSectionViewModel,
                           SupportFrameSectionViewModel,
                           WeighingComponentsSectionViewModel);
        }

        #endregion CONSTRUCTORS

        #region METHODS

        /// <summary>
        /// Sends the filled-in form as one command and reports only whether it succeeded. The
        /// validation state of a failed result is not returned, so the caller sees just false.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // The DTO is built at the moment of acceptance, so it holds whatever the sections
            // contain then. The cancellation token is forwarded to the courier.
            Result<Unit, IValidationState> result = await _requestCourier.Send(new CompletePreventativeMaintenanceCommand(CreateDto()), cancellationToken).ConfigureAwait(false);
            return result.IsSuccess;
        }

        /// <summary>
        /// Gathers one sub-DTO per section by calling each section's CreateDto. Accept and
        /// OnSuspend both use it, so the two send identically shaped commands.
        /// </summary>
        private PreventativeMaintenanceDto CreateDto()
        {
            var dto = new PreventativeMaintenanceDto
            {
                CoversGuards = CoversGuardsSectionViewModel.CreateDto(),
                ElectricalSystem = ElectricalSystemSectionViewModel.CreateDto(),
                EquipmentSafety = EquipmentSafetySectionViewModel.CreateDto(),
                Pneumatics = PneumaticsSectionViewModel.CreateDto(),
                ProductHandling = ProductHandlingSectionViewModel.CreateDto(),
                Recommendations = RecommendationsSectionViewModel.CreateDto(),
                Safety = SafetySectionViewModel.CreateDto(),
                SensorsAlarms = SensorsAlarmsSectionViewModel.CreateDto(),
                ServiceRecommendation = ServiceRecommendationSectionViewModel.CreateDto(),
                Software = SoftwareSectionViewModel.CreateDto(),
                SortingDevice = SortingDeviceSectionViewModel.CreateDto(),
                SupportFrame = SupportFrameSectionViewModel.CreateDto(),
                WeighingComponents = WeighingComponentsSectionViewModel.CreateDto()
            };

            return dto;
        }

        /// <summary>
        /// The order matters. First the subscription is made, then the stored record is loaded,
        /// then the sections are filled from it, and validity is re-evaluated only after all of
        /// them have finished.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            // From here on a certificate-suspended event is routed to OnSuspend for this instance.
            _eventSubscriptionManager.Subscribe<AwiccCertificateSuspendedEvent>(this, OnSuspend);

            // One query fetches the whole record, and the same DTO instance is handed to every
            // section instead of each section querying on its own.
            Result<PreventativeMaintenanceDto, IValidationState> result = await _requestCourier.Send(new GetPreventativeMaintenanceQuery(), cancellationToken).ConfigureAwait(false);

            // All thirteen Initialize calls are started before any is awaited, so they run
            // concurrently. WhenAll completes once all of them finish and faults if any one fails.
            // Because of ConfigureAwait(false), the code after this await is not forced back onto
            // the captured synchronization context.
            await Task.WhenAll(CoversGuardsSectionViewModel.Initialize(result.Value, cancellationToken),
                               ElectricalSystemSectionViewModel.Initialize(result.Value, cancellationToken),
                               EquipmentSafetySectionViewModel.Initialize(result.Value, cancellationToken),
                               PneumaticsSectionViewModel.Initialize(result.Value, cancellationToken),
                               ProductHandlingSectionViewModel.Initialize(result.Value, cancellationToken),
                               RecommendationsSectionViewModel.Initialize(result.Value, cancellationToken),
                               SafetySectionViewModel.Initialize(result.Value, cancellationToken),
                               SensorsAlarmsSectionViewModel.Initialize(result.Value, cancellationToken),
                               ServiceRecommendationSectionViewModel.Initialize(result.Value, cancellationToken),
                               SoftwareSectionViewModel.Initialize(result.Value, cancellationToken),
                               SortingDeviceSectionViewModel.Initialize(result.Value, cancellationToken),
                               SupportFrameSectionViewModel.Initialize(result.Value, cancellationToken),
                               WeighingComponentsSectionViewModel.Initialize(result.Value, cancellationToken)).ConfigureAwait(false);

            // IsValid is computed from the sections, so once they are filled a change notification
            // is raised by hand, and then Validate runs against the loaded values.
            RaisePropertyChanged(nameof(IsValid));
            Validate();
        }

        /// <summary>
        /// Handles the certificate-suspended event by saving the current section contents with the
        /// same complete command that Accept uses. The result of the send is not inspected.
        /// </summary>
        private async Task OnSuspend(AwiccCertificateSuspendedEvent e, CancellationToken cancellationToken)
        {
            await _requestCourier.Send(new CompletePreventativeMaintenanceCommand(CreateDto()),
                                       cancellationToken).ConfigureAwait(false);
        }

        #endregion METHODS

        #region OVERRIDES OF VALIDABLE

        /// <summary>
        /// Composite validity checks base.IsValid first and then each section in turn. The
        /// &amp;&amp; chain short-circuits, so evaluation stops at the first false; for example, an
        /// invalid Pneumatics section means the five sections after it are never queried.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid
                       && CoversGuardsSectionViewModel.IsValid
                       && ElectricalSystemSectionViewModel.IsValid
                       && EquipmentSafetySectionViewModel.IsValid
                       && PneumaticsSectionViewModel.IsValid
                       && ProductHandlingSectionViewModel.IsValid
                       && RecommendationsSectionViewModel.IsValid
                       && SafetySectionViewModel.IsValid
                       && SensorsAlarmsSectionViewModel.IsValid
                       && ServiceRecommendationSectionViewModel.IsValid
                       && SoftwareSectionViewModel.IsValid
                       && SortingDeviceSectionViewModel.IsValid
                       && SupportFrameSectionViewModel.IsValid
                       && WeighingComponentsSectionViewModel.IsValid;
            }
        }

        #endregion OVERRIDES OF VALIDABLE

        #region OVERRIDES OF OBSERVABLE

        /// <summary>
        /// Tears down in reverse of setup: unsubscribe, unregister the validables and notifiables,
        /// then dispose each section.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // On a second call this whole block is skipped, so the sections are neither
            // unregistered nor disposed twice.
            if (!_isDisposed)
            {
                // When disposing is false, only the flag is set. Following the standard dispose
                // pattern, managed objects such as the sections and the subscription manager are
                // left alone.
                if (disposing)
                {
                    // Unsubscribing first means a suspended event can no longer reach OnSuspend,
                    // and through it CreateDto, on sections that are about to be disposed.
                    _eventSubscriptionManager.Unsubscribe<AwiccCertificateSuspendedEvent>(this);
                    RemoveValidables(CoversGuardsSectionViewModel,
                                     ElectricalSystemSectionViewModel,
                                     EquipmentSafetySectionViewModel,
                                     PneumaticsSectionViewModel,
                                     ProductHandlingSectionViewModel,
                                     RecommendationsSectionViewModel,
                                     SafetySectionViewModel,
                                     SensorsAlarmsSectionViewModel,
                                     ServiceRecommendationSectionViewModel,
                                     SoftwareSectionViewModel,
                                     SortingDeviceSectionViewModel,
                                     SupportFrameSectionViewModel,
                                     WeighingComponentsSectionViewModel);
                    RemoveNotifiables(CoversGuardsSectionViewModel,
                                      ElectricalSystemSectionViewModel,
                                      EquipmentSafetySectionViewModel,
                                      PneumaticsSectionViewModel,
                                      ProductHandlingSectionViewModel,
                                      RecommendationsSectionViewModel,
                                      SafetySectionViewModel,
                                      SensorsAlarmsSectionViewModel,
                                      ServiceRecommendationSectionViewModel,
                                      SoftwareSectionViewModel,
                                      SortingDeviceSectionViewModel,
                                      SupportFrameSectionViewModel,
                                      WeighingComponentsSectionViewModel);
                    // This view model disposes every section it received through its constructor.
                    // Sharing a section instance with another screen that outlives this one would
                    // leave that screen holding a disposed object.
                    CoversGuardsSectionViewModel.Dispose();
                    ElectricalSystemSectionViewModel.Dispose();
                    EquipmentSafetySectionViewModel.Dispose();
                    PneumaticsSectionViewModel.Dispose();
                    ProductHandlingSectionViewModel.Dispose();
                    RecommendationsSectionViewModel.Dispose();
                    SafetySectionViewModel.Dispose();
                    SensorsAlarmsSectionViewModel.Dispose();
                    ServiceRecommendationSectionViewModel.Dispose();
                    SoftwareSectionViewModel.Dispose();
                    SortingDeviceSectionViewModel.Dispose();
                    SupportFrameSectionViewModel.Dispose();
                    WeighingComponentsSectionViewModel.Dispose();
                }
                // The flag is set outside the disposing check, so a call with disposing false also
                // marks the instance as disposed.
                _isDisposed = true;
            }
            // The base Dispose runs on every call, including repeats. Any guard against double
            // disposal at that level belongs to the base class.
            base.Dispose(disposing);
        }

        #endregion OVERRIDES OF OBSERVABLE
    }
}
