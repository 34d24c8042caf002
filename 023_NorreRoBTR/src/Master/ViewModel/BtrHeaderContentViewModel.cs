/*
 * Holds what the certificate header displays: a translated title taken from the CertificateName
 * entry of MasterTranslations, and the certificate id given at construction, which may be null.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using PropertyChanged;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

    namespace NorreRo.BTR.Master.ViewModel
{
    public class BtrHeaderContentViewModel : IInitializable
    {
        public IChangeableString CertificateTitle { get; }
        public string CertificateId { get; }

        public BtrHeaderContentViewModel(string certificateId)
        {
            CertificateTitle = ChangeableString.Create(new MasterTranslations(), x => x.CertificateName);
            CertificateId = certificateId;
        }

        /// <summary>
        /// Does no work and returns a completed task; derived classes may override it.
        /// </summary>
        public virtual Task Initialize(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
