/*
 * Progress-screen view model for the burette drive test that adds no behaviour of its own beyond
 * the display name, while everything else is inherited from SystemDeviceTestViewModel.
 */
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.TCC.Workflow.Tests; 
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base; 
using Castle.Core.Logging;
namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
    /// <summary>
    /// The burette drive test.
    /// </summary>
    public class BuretteDriveTestViewModel : SystemDeviceTestViewModel
    {
        /// <summary>
        /// Passes the test data, event subscriptions, courier, workflow runner, logger and screen
        /// texts to the base class without change.
        /// </summary>
        public BuretteDriveTestViewModel(DeviceTestDto dto, IAnyEventSubscriptionManager eventSubscriptionManager, IRequestCourier courier, ITestWorkflowRunner testWorkflowRunner, ILogger logger, ProgressScreenTranslations translation)
            : base(dto, eventSubscriptionManager, courier, testWorkflowRunner, logger, translation)
        {
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name => ComponentType.BuretteDrive.GetStringValue();
    }
}
