/*
 * Test-load view model for the static repeatability screen; all load lookup, weight selection,
 * unit conversion and validation behaviour comes from TestAwiccTestLoadViewModel, to which the
 * constructor forwards every dependency unchanged, with validation texts from
 * StaticEccentricityTestLoadValidationTranslations.
 */
using Castle.Core.Logging;
using NorreRo.AWICC.Screens.CommonElements.TestLoad;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using NorreRo.Common.Application;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel;

public sealed class StaticRepeatabilityTestLoadViewModel : TestAwiccTestLoadViewModel
{
    private bool _disposed;

    public StaticRepeatabilityTestLoadViewModel(ILogger logger,
        StaticEccentricityTestLoadValidationTranslations translations,
        ITestLoadLookupDialogService visualizationService,
        IWeightSelectionService weightSelectionProvider,
        IWeightUnitConversion weightUnitConversion,
        ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory,
        IAnyEventSubscriptionManager subscriptionManager,
        IRequestCourier mediator,
        IPrecisionProvider precisionProvider, IWorkflowStateHook workflowStateHook,
        IDataValidator<LoadCandidate> dataValidator) :
        base(translations, logger, dataValidator, visualizationService, weightSelectionProvider,
            weightUnitConversion, lookupWorkspaceFactory, subscriptionManager, precisionProvider,
            workflowStateHook, mediator)
    {
    }

    /// <summary>
    /// The test type reported to the base class is the name of the static AWICC test type.
    /// </summary>
    protected override string TestType => AwiccTestType.Static.Name;

    protected override void Dispose(bool disposing)
    {
        // The flag is set only on the first call, while base disposal is invoked on every call.
        if (!_disposed)
        {
            _disposed = true;
        }

        base.Dispose(disposing);
    }
}
