/*
 * Starts a certificate workflow from a create request or resumes one from a resume request, each
 * as a cancellable task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Workflow
{
    public interface ICertificateWorkflowService
    {
        Task CreateAndRunCertificate(CreateCertificateRequest request, CancellationToken cancellationToken);
        Task ResumeAndRunCertificate(ResumeCertificateRequest request, CancellationToken cancellationToken);
    }
}
