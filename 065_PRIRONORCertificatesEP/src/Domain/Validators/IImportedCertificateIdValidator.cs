/*
 * Declares asynchronous validation of an imported certificate id string. It returns a Task with no
 * result, and the cancellation token is optional.
 */
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.EP.Domain.Validators;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Validators
{
    public interface IImportedCertificateIdValidator
    {

        Task Validate(string entity, CancellationToken cancellationToken = default);
    }
}
