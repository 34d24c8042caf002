/*
 * Specialises the shared AWICC test-load view model for static tests. It supplies the static test
 * type name and the test-load error filter from StaticEccentricityStateManager. It also builds the
 * command and query that the base Initialize uses to load state. The constructor only forwards its
 * dependencies to the base class, in the base's parameter order.
 */
using NorreRo.AWICC.Screens.CommonElements.TestLoad;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel
{
    public sealed class StaticEccentricityTestLoadViewModel : TestAwiccTestLoadViewModel
    {

        private bool _disposed;

        /// <summary>
        /// Only validation errors that pass this predicate are treated as test-load errors by the
        /// base class.
        /// </summary>
        protected override Func<ValidationError, bool> TestLoadErrorsFilter =>
            PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.StaticEccentricityStateManager.TestLoadErrorsFilter;

        public StaticEccentricityTestLoadViewModel(
#pragma warning disable IDE0060 // Remove unused parameter
            Castle.Core.Logging.ILogger logger,
            StaticEccentricityTestLoadValidationTranslations translations,
            ITestLoadLookupDialogService visualizationService,
            IWeightSelectionService weightSelectionProvider,
            IWeightUnitConversion weightUnitConversion,
            ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory,
            IAnyEventSubscriptionManager subscriptionManager,
            IRequestCourier mediator,
            IPrecisionProvider precisionProvider,
            IWorkflowStateHook workflowStateHook,
            IDataValidator<LoadCandidate> dataValidator)
#pragma warning restore IDE0060 // Remove unused parameter
            : base(translations, logger, dataValidator, visualizationService, weightSelectionProvider, weightUnitConversion, lookupWorkspaceFactory, subscriptionManager, precisionProvider, workflowStateHook, mediator)
        {
        }

        protected override string TestType => AwiccTestType.Static.Name;

        /// <summary>
        /// The mass unit is parsed from the uom string and the success flag is discarded. An
        /// unrecognised string therefore goes ahead with whatever value the converter leaves in the
        /// out variable. The set-load command starts from the current State as a static DTO and an
        /// empty LoadCandidate.
        /// </summary>
        public async Task Initialize(string uom, CancellationToken cancellationToken)
        {
            _ = MassUnitOfMeasureConverter.Instance.TryConvertToEnum(uom, out var massUnitOfMeasure);

            await this.Initialize(
               massUnitOfMeasure,
               new SetStaticEccentricityTestLoadCommand(this.State.ToStaticDto()) { TestLoad = new LoadCandidate() },
               new GetSelectedWeightSetsQuery(),
               cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Only sets the flag; base.Dispose runs on every call, even a repeated one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
