/*
 * Header content for the main wizard screen. It exposes a translated certificate title, the device
 * info view model and the certificate id for binding, and its initialization completes at once.
 */
namespace NorreRo.AWICC.Master.ViewModel
{
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.WPF.MVVM;
    using System.Threading;
    using System.Threading.Tasks;

    public class AwiccMainHeaderContentModel : IInitializable
    {
        public AwiccMainHeaderContentModel(DeviceInfoViewModel deviceInfo, string certificateId)
        {
            this.CertificateTitle = ChangeableString.Create(new MasterTranslations(), x => x.CertificateName);

            this.DeviceInfo = deviceInfo;
            this.CertificateId = certificateId;
        }

        public IChangeableString CertificateTitle { get; }

        public DeviceInfoViewModel DeviceInfo { get; }

        public string CertificateId { get; }

        /// <summary>
        /// Nothing is loaded here, because AwiccMasterWizardViewModel awaits the device info's Init
        /// itself before handing it over.
        /// </summary>
        public Task Initialize(CancellationToken cancellationToken)
            => Task.CompletedTask;
    }
}
