/*
 * Adds EP-specific navigation logic on top of BaseIndicationViewModel, for reading candidates of a
 * set type and a preview type. Both constructors only forward their arguments to the base. The
 * first also passes the visualization, auditability-dialog and direct-connection services, and the
 * second leaves them out. The single override decides whether a newly entered value lets the
 * workflow go on.
 */
using Castle.Core.Logging;
using NorreRo.CommonUi.ScreenElements.General.ViewModel;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Services;
using NorreRo.Core.Common;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Threading.Tasks;
using NorreRo.Common.Application;

namespace NorreRo.EP.ScreenElements
{
    public abstract class EpBaseIndicationViewModel<TSet, TPreview> :
        BaseIndicationViewModel<TSet, TPreview>
        where TSet : ReadingCandidate, new()
        where TPreview : ReadingCandidate, new()
    {
        protected EpBaseIndicationViewModel(
            ILogger logger,
            IDataValidator<TSet> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            RangedNumeric indication,
            MassUnitOfMeasure uom,
            TestReadingId id,
            GetReadingQuery getReadingQuery,
            GetReadingPreviewQuery<TPreview> getReadingPreviewQuery,
            SetReadingCommand<TSet> setReadingCommand,
            Translation translation)
            : base(logger, dataValidator, courier, subscriptionManager, visualizationService, auditabilityDialogFactory, directConnectionService, indication, uom, id, getReadingQuery, getReadingPreviewQuery, setReadingCommand, translation)
        {
        }

        protected EpBaseIndicationViewModel(
            ILogger logger,
            IDataValidator<TSet> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            RangedNumeric indication,
            MassUnitOfMeasure uom,
            TestReadingId id,
            GetReadingQuery getReadingQuery,
            GetReadingPreviewQuery<TPreview> getReadingPreviewQuery,
            SetReadingCommand<TSet> setReadingCommand,
            Translation translation)
            : base(logger, dataValidator, courier, subscriptionManager, indication, uom, id, getReadingQuery, getReadingPreviewQuery, setReadingCommand, translation)
        {
        }

        protected override async Task<bool> ContinueOnNewValue(RangedNumeric value)
        {
            // Moving on is allowed when the user navigated or tabbed forward relative to this
            // reading, or when manual edit is off while a direct connection is active. A null
            // ManualEditEnabled makes the negated comparison false, so it does not count as off.
            var forward = TrackingNavigationBehavior.NavigatedForwardRelativeTo(Id.ReadingNo) || TrackingNavigationBehavior.TabbedForwardRelativeTo(true) || (!ManualEditEnabled?.Value == true && DirectConnectionEnabled);
            // The non-short-circuit | makes ReadingValueOrRangeChanged run even when forward is
            // already true; with || a forward move would skip it. Example: forward false and no
            // reported change gives false, so the workflow does not go on.
            return forward | await ReadingValueOrRangeChanged((decimal?)value).ConfigureAwait(true);
        }
    }
}
