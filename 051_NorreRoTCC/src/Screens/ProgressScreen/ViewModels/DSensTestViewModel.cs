/*
 * Progress-screen view model for the DSens test, built on SystemDeviceTestViewModel like the
 * burette drive one. Its only member of its own is Name, the string that GetStringValue returns
 * for the DSens component type.
 */
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.TCC.Workflow.Tests; 
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base; 
using Castle.Core.Logging;
using Cc = NorreRo.Common.Domain.Titrators.Common.ValueObjects.ComponentType;

namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
    /// <summary>
    /// The dsens test view model.
    /// </summary>
    public class DSensTestViewModel : SystemDeviceTestViewModel
    {
        /// <summary>
        /// Hands every dependency, including the screen translations, unchanged to
        /// SystemDeviceTestViewModel.
        /// </summary>
        public DSensTestViewModel(DeviceTestDto dto, IAnyEventSubscriptionManager eventSubscriptionManager, IRequestCourier courier, ITestWorkflowRunner testWorkflowRunner, ILogger logger, ProgressScreenTranslations translation)
            : base(dto, eventSubscriptionManager, courier, testWorkflowRunner, logger, translation)
        {
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name => Cc.DSens.GetStringValue();
    }
}
