/*
 * Builds the header content for the certificate screens from the workflow state: the certificate
 * title, the certificate ID, and the device's serial number and model name. The title area's stage
 * label comes from the test stage when the state is a test workflow, and is empty otherwise.
 */
using System;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.BurCalCert.Workflow;
using NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.Engine.Integration;
using PRIRONOR.WPF.MVVM;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace NorreRo.BurCalCert.Master.Header
{
    public class HeaderContentModel : ViewModel, IHeaderContent, IDeviceInfoViewModel
    {
        private readonly IHeaderContentTitle _contentTitle;
        private bool _isDisposed;

        public HeaderContentModel(MasterTranslations masterTranslations, IWorkflowStateHook workflowStateHook)
        {
            // Only a null check is done here, because the translations are used further down for
            // both the certificate title and the title area.
            _ = masterTranslations ?? throw new ArgumentNullException(nameof(masterTranslations));

            // The state must expose a device, since its serial number and model name are read
            // directly below, so both the state and its device are checked first.
            var workflowWithDevice = workflowStateHook.GetState<IWorkflowWithDevice>();
            workflowWithDevice.ThrowIfNull(nameof(workflowWithDevice));
            workflowWithDevice.Device.ThrowIfNull("workflowWithDevice.Device");

            CertificateTitle = ChangeableString.Create(masterTranslations, _ => _.CertificateName);
            CertificateId = workflowWithDevice.CertificateId;
            IsDisplayed = new ViewModelProperty<bool>(true);
            SerialNumber = new ViewModelProperty<string>(workflowWithDevice.Device.SerialNumber);
            ModelName = new ViewModelProperty<string>(workflowWithDevice.Device.ModelName);
            
            // A workflow state that carries a device test ID supplies its stage, so the header can
            // show the As Found or As Left label. Any other workflow passes null, which the title
            // model turns into an empty label.
            if (workflowStateHook.TryGetState<ITestWorkflowState<PRIRONOR.Certificates.BurCalCert.Application.Certificate.Dtos.DeviceTestIdDto>>(out var testWorkflow))
            {
                _contentTitle = new HeaderContentTitleModel(masterTranslations, testWorkflow.TestId.Stage);
            }
            else
            {
                _contentTitle = new HeaderContentTitleModel(masterTranslations, null);
            }
        }

        public IChangeableString CertificateTitle { get; }
        public string CertificateId { get; }
        public ViewModelProperty<bool> IsDisplayed { get; }
        public ViewModelProperty<string> SerialNumber { get; }
        public ViewModelProperty<string> ModelName { get; }
        
        /// <summary>
        /// Property for title area
        /// </summary>
        public virtual IHeaderContentTitle ContentTitle => _contentTitle;

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls release the three properties only once, while
            // the base class is still called each time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    IsDisplayed.Dispose();
                    SerialNumber.Dispose();
                    ModelName.Dispose();
                }
                _isDisposed = true;
            }  
            
            base.Dispose(disposing);
        }
    }
}
