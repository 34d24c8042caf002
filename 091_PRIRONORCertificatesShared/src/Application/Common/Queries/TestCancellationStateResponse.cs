using MediatR;
using Newtonsoft.Json;

using CSharpFunctionalExtensions;

using AutoMapper;

using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Queries
{
    /// <summary>
    /// Represents the "is test cancellable" state.
    /// </summary>
    /// <remarks>Essentially a <see cref="Lockable{T}"/> wrapper around a flag that indicates whether the test is cancellable.</remarks>
    public record TestCancellationStateResponse
    {
        /// <summary>
        ///  <inheritdoc cref="TestCancellationStateResponse"/>
        /// </summary>
        public Lockable<bool> IsExecutable { get; init; }
    }

    /// <summary>
    /// Represents a point validation preview query.
    /// </summary>
    public abstract record GetTestLoadPreviewQuery : IRequest<Result<RangedNumeric, IValidationState>>
    {
        /// <summary>
        /// Gets the target load.
        /// </summary>
        public decimal TestLoad { get; init; }
    }
}
