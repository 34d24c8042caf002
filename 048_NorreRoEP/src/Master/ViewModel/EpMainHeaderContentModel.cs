/*
 * Header data for the EP main screen: a certificate title taken from MasterTranslations, the
 * certificate id passed in, and the shared DeviceInfoViewModel. Initialize forwards to the device
 * info, so that view model's one-time load runs when the header initializes.
 */
using NorreRo.Engine.Workflow.Screen;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Master.ViewModel
{
    /// <summary>
    /// View model for EpMainHeaderContent
    /// </summary>
    public class EpMainHeaderContentModel : IInitializable
    {
        public EpMainHeaderContentModel(string certificateId, DeviceInfoViewModel deviceInfo)
        {
            CertificateTitle = ChangeableString
                .Create<MasterTranslations>(new MasterTranslations(), x => x.CertificateName);

            // Unlike deviceInfo, certificateId is not checked, so it may be null or empty.
            CertificateId = certificateId;

            DeviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));

        }
        #region Props

        public IChangeableString CertificateTitle { get; }

        public string CertificateId { get; }

        public DeviceInfoViewModel DeviceInfo { get; private set; }
        #endregion
        #region Overrides of IInitializable

        /// <inheritdoc />
        public Task Initialize(CancellationToken cancellationToken)
        {
            return DeviceInfo.Initialize(cancellationToken);
        }
              #endregion
    }
}
