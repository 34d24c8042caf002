/*
 * Wraps one flag in a sealed MediatR request. The result is Unit on success or a validation state
 * on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.Titrators.Equipment.Commands;

public sealed record SetStoreForNextCertificateCommand : IRequest<Result<Unit, IValidationState>>
{
    public SetStoreForNextCertificateCommand(bool StoreForNextCertificate)
    {
        this.StoreForNextCertificate = StoreForNextCertificate;
    }

    /// <summary>
    /// A with expression can produce a copy with the flag flipped.
    /// </summary>
    public bool StoreForNextCertificate { get; init; }

    public void Deconstruct(out bool StoreForNextCertificate)
    {
        StoreForNextCertificate = this.StoreForNextCertificate;
    }
}
