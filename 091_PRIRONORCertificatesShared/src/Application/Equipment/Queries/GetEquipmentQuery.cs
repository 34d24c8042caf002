/*
 * MediatR request for the equipment of one EquipmentType as items of T; the reply is a Result
 * holding either the collection or an IValidationState.
 */
using System.Collections.Generic;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Queries;

public record GetEquipmentQuery<T>(EquipmentType Type) : IRequest<Result<IReadOnlyCollection<T>, IValidationState>>
{ }
