using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Common.Application;
using NorreRo.CommonUi.ScreenElements.General.ViewModel;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.BTR.Screens.Basic.ViewModel
{
    /// <summary>
    /// The as-found or as-left indication of one basic test point: the reading of the device under test is read,
    /// previewed and stored through the BTR reading requests of that device.
    /// </summary>
    public class BasicTestStageIndicationViewModel
        : BaseIndicationViewModel<BasicTestPointIndicationCandidate, BasicTestPointIndicationCandidate>
    {
        public BasicTestStageIndicationViewModel(
            ILogger logger,
            IDataValidator<BasicTestPointIndicationCandidate> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            BasicTranslations translations,
            RangedNumeric indication,
            MassUnitOfMeasure uom,
            TestReadingId id,
            DeviceId deviceId)
            : base(logger, dataValidator, courier, subscriptionManager, indication, uom, id,
                new GetBasicTestReadingQuery { ReadingId = id, DeviceId = deviceId },
                new GetBasicTestReadingPreviewQuery { Reading = new BasicTestPointIndicationCandidate { ReadingId = id, DeviceId = deviceId } },
                new SetBasicTestReadingCommand { Reading = new BasicTestPointIndicationCandidate { ReadingId = id, DeviceId = deviceId } },
                translations)
        {
            DeviceId = deviceId;
        }

        public DeviceId DeviceId { get; }

        /// <summary>
        /// Confirmations and percent errors come through the point's indication view models, which update this one.
        /// </summary>
        public override Task Initialize(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
