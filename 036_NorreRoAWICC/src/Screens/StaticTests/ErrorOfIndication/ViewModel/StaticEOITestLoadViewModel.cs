/*
 * Handles the test-load entry at one position of a static error-of-indication test. Nearly all
 * behaviour comes from the base test-load view model; this class adds a fixed Position, a focus
 * command reporting that position, and the static test type name. At construction it reads the
 * progress-screen sub-workflow state from the workflow hook.
 */
using Castle.Windsor;
using NorreRo.AWICC.Screens.CommonElements.TestLoad;
using NorreRo.AWICC.Workflow;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.WPF.MVVM;
using System;
using System.Windows.Input;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using IDataValidator = NorreRo.Common.Application.IDataValidator<PRIRONOR.Certificates.Shared.Domain.Common.Candidates.LoadCandidate>;

namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel
{
    public class StaticEOITestLoadViewModel : TestAwiccTestLoadViewModel
    {
        private bool _disposed;
        private ICommand _focusedCommand;
        private IRequestCourier _requestCourier;
        private readonly ProgressScreenSubWorkflowState _state;

        /// <summary>
        /// Fixed at construction; identifies this load in focus events.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Created on first access and reused; executing it raises FocusReceived with this load's
        /// Position.
        /// </summary>
        public ICommand FocusedCommand => _focusedCommand ?? (_focusedCommand = new RelayCommand(
            () => FocusReceived?.Invoke(this, new StaticEOITestLoadFocusChangedArgs { Position = Position })));

        internal event EventHandler<StaticEOITestLoadFocusChangedArgs> FocusReceived;

        public StaticEOITestLoadViewModel(int position,
            AwiccTestLoadValidationTranslations translations,
            Castle.Core.Logging.ILogger logger,
            ITestLoadLookupDialogService visualizationService,
            IWeightSelectionService weightSelectionProvider,
            IWeightUnitConversion weightUnitConversion,
            ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            IRequestCourier mediator,
            IDataValidator dataValidator,
            IPrecisionProvider precisionProvider,
            IWorkflowStateHook workflowStateHook)
            : base(translations, logger, dataValidator, visualizationService, weightSelectionProvider, weightUnitConversion,
                lookupWorkspaceFactory, eventSubscriptionManager, precisionProvider, workflowStateHook, mediator)
        {
            // Checked here because GetState is called on the hook below.
            if (workflowStateHook == null) throw new ArgumentNullException(nameof(workflowStateHook));

            Position = position;
            _requestCourier = mediator;

            // Fetched once at construction from the workflow hook.
            _state = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();
        }

        /// <summary>
        /// Supplies the static test type's Name to the base class.
        /// </summary>
        protected override string TestType { get { return PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.AwiccTestType.Static.Name; } }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
            // The base Dispose runs on every call; the flag itself only records the first.
            base.Dispose(disposing);
        }
    }
}
