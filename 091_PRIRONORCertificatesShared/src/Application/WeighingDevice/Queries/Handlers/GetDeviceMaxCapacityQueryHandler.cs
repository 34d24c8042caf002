/*
 * Answers GetDeviceMaxCapacityQuery by reading the maximum capacity from the injected
 * IDeviceInfoProvider and wrapping it with ValidationStateBuilder.Pure. The work is synchronous,
 * so the handler returns an already completed task.
 */
namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries.Handlers;

using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

[UsedImplicitly]
public class GetDeviceMaxCapacityQueryHandler(IDeviceInfoProvider provider) : IRequestHandler<GetDeviceMaxCapacityQuery, Result<Numeric, IValidationState>>
{
    /// <summary>
    /// A null provider fails when the handler is constructed rather than at the first query.
    /// </summary>
    private readonly IDeviceInfoProvider _provider = provider ?? throw new ArgumentNullException(nameof(provider));

    public Task<Result<Numeric, IValidationState>> Handle(GetDeviceMaxCapacityQuery request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The cancellation token is never checked, and the provider is asked again on every
        // request.
        return Task.FromResult<Result<Numeric, IValidationState>>(ValidationStateBuilder.Pure<Numeric>(_provider.GetMaxCapacity()));
    }
}
