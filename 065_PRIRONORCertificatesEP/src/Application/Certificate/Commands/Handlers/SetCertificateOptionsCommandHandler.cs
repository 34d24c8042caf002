/*
 * Handles SetCertificateOptionsCommand by loading the current certificate and passing the
 * command's Options.Stages to its ChangeStages, then returning the result of
 * ValidationStateBuilder.Pure().
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Certificate.Commands;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands.Handlers
{
    public class SetCertificateOptionsCommandHandler : IRequestHandler<SetCertificateOptionsCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        
        public SetCertificateOptionsCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }
        
        public async Task<Result<Unit, IValidationState>> Handle(SetCertificateOptionsCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            
            var model = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            // Options is read without a null check; only the request itself is checked above.
            model.ChangeStages(request.Options.Stages);

            return ValidationStateBuilder.Pure();
        }
    }
}
