/*
 * Workflow state tied to a certificate through CertificateId.
 */
namespace NorreRo.Engine.Workflow
{
    public interface ICertificateWorkflowState : IWorkflowState
    {
        string CertificateId { get; }
    }
}
