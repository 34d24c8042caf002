/*
 * Parameterless MediatR query answered with a string wrapped in Lockable.
 */
namespace PRIRONOR.Certificates.EP.Application.AccImporting.Queries
{
    using MediatR;
    using PRIRONOR.Certificates.Shared.Types;

    public class GetImportedCertificateIdQuery : IRequest<Lockable<string>>
    {

    }
}
