/*
 * Supplies the master view's certificate header. Initialize asks the workflow state hook for the
 * current certificate workflow state and, when one is found, sets the header content to a new
 * content view model built from that state's certificate id. Both dependencies are checked for
 * null in the constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using PropertyChanged;

namespace NorreRo.BTR.Master.ViewModel
{
    public sealed class BtrCertificateHeaderViewModel : InitializableHeaderViewModel
    {
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IRequestCourier _courier;

        public BtrCertificateHeaderViewModel(IWorkflowStateHook workflowStateHook, IRequestCourier courier)
        {
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
        }

        public override Task Initialize(CancellationToken cancellationToken)
        {
            // When TryGetState returns false, SetContent is not called. When it returns true with
            // a null state, the null-conditional access still sets content, with a null
            // certificate id.
            if (_workflowStateHook.TryGetState(out CertificateWorkflowState state))
            {
                SetContent(new BtrHeaderContentViewModel(state?.CertificateId));
            }

            return Task.CompletedTask;
        }
    }
}
