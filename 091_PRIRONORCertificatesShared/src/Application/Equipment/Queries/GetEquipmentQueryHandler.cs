/*
 * Answers a GetEquipmentQuery by asking the injected IEquipmentProvider for equipment of the
 * requested type, copying it into a list and wrapping that list in a successful Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Queries;

public class GetEquipmentQueryHandler<T> : IRequestHandler<GetEquipmentQuery<T>, Result<IReadOnlyCollection<T>, IValidationState>>
	where T : EquipmentDto, new()
{
	private readonly IEquipmentProvider<T> _provider;

	public GetEquipmentQueryHandler(IEquipmentProvider<T> provider) => _provider = provider ?? throw new ArgumentNullException(nameof(provider));

	public async Task<Result<IReadOnlyCollection<T>, IValidationState>> Handle(GetEquipmentQuery<T> request, CancellationToken cancellationToken)
	{
		// A null request throws here; past this check the handler itself only ever returns a
		// successful Result.
		if (request is null) throw new ArgumentNullException(nameof(request));

		// ToList enumerates the provider's sequence once and produces a concrete list that
		// satisfies IReadOnlyCollection; an empty sequence gives an empty list, which is still
		// returned as success.
		var equipment = (await _provider.GetEquipment(cancellationToken, request.Type)).ToList();

		return Result.Success<IReadOnlyCollection<T>, IValidationState>(equipment);
	}
}
