/*
 * Moves the certificate returned by the repository one stage forward or back and saves it. It then
 * dispatches the certificate's domain events and clears them. GetAsync takes no id, so the handler
 * works on whichever certificate the repository returns. A request that asks for neither direction
 * succeeds without loading anything.
 */
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using NorreRo.Common.Domain.Extensions;
using System.Threading;
using System.Threading.Tasks;
using IValidationState = PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate
{
	public class AdvanceCertificateCommandHandler : IRequestHandler<AdvanceCertificateCommand, Result<Unit, IValidationState>>
	{
		private readonly ICertificateRepository _certificatesRepository;
		private readonly DDD.Core.Domain.IDomainEventDispatcher _domainEventDispatcher;

		public AdvanceCertificateCommandHandler(ICertificateRepository certificatesRepository,
			DDD.Core.Domain.IDomainEventDispatcher domainEventDispatcher)
		{
			_certificatesRepository = certificatesRepository ?? throw new ArgumentNullException(nameof(certificatesRepository));
			_domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
		}

		public async Task<Result<Unit, IValidationState>> Handle(AdvanceCertificateCommand request, CancellationToken cancellationToken)
		{
			if (request is null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// With both flags false the repository is never touched and an empty success is
			// returned.
			if (!request.Forward && !request.Back)
			{
				return ValidationStateBuilder.Pure();
			}

			// Each Check stops the chain on failure, so events are dispatched only after the stage
			// change and the draft save both succeed. The draft is the certificate file, which a
			// resume reads the stage from, so the save waits for it.
			return await _certificatesRepository.GetAsync(cancellationToken)
				.Check(cert =>
				{
					// Forward is tested first, so a request with both Forward and Back set moves
					// forward. A failed Advance returns its validation state and nothing is saved.
					return cert.Advance(request.Forward ? CertificateStageTransition.Forward : CertificateStageTransition.Back);
				})
				.Check(cert => _certificatesRepository.AddOrUpdateAsync(cert, cancellationToken, waitForStorage: true))
				.Tap(c => c.DomainEvents.ForEach(a =>
				{
					_domainEventDispatcher.Dispatch(a);
				}))
				.Tap(c =>
				{
					// Clearing after dispatch keeps the events already published from staying on
					// the certificate.
					c.ClearDomainEvents();
				})
				.AsUnit()
				.ConfigureAwait(false);
		}
	}
}
