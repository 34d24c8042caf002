/*
 * Declares the asynchronous contract for reading and writing SystemDevice aggregates. Callers can
 * read all devices, read one by Guid or by long key, replace the whole set, or call
 * RegisterExisting. Every member returns a CSharpFunctionalExtensions Result, so failure comes
 * back as an IValidationState instead of a value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories
{
	public interface ISystemDevicesRepository : IRepository
	{
		Task<Result<IReadOnlyCollection<SystemDevice>, IValidationState>> GetAllAsync(CancellationToken cancellationToken);

		Task<Result<SystemDevice, IValidationState>> GetAsync(Guid id, CancellationToken cancellationToken);

		/// <summary>
		/// A long argument picks this overload over the Guid one, and so does an int literal such
		/// as 5, since it converts implicitly to long.
		/// </summary>
		Task<Result<SystemDevice, IValidationState>> GetAsync(long deviceId, CancellationToken cancellationToken);

		Task<Result<SystemDevice, IValidationState>> TryGetAsync(Guid id, CancellationToken cancellationToken);

		/// <summary>
		/// MediatR's Unit stands for a success with no payload.
		/// </summary>
		Task<Result<Unit, IValidationState>> RegisterExisting(CancellationToken cancellationToken);

		Task<Result<Unit, IValidationState>> SetDevices(IReadOnlyCollection<SystemDevice> devices, CancellationToken cancellationToken);
	}
}
