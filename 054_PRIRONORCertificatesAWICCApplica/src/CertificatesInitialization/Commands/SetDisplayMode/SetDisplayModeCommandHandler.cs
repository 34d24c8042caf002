/*
 * Changes the certificate's display mode. It first reads the test-method selection read model,
 * then loads the certificate and applies the requested mode together with that model's
 * UseNonAWIControlInstrument flag. It saves the certificate only if the aggregate accepts the
 * change. A rejected change or a failed save comes back as the validation state in the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDisplayMode
{
    public class SetDisplayModeCommandHandler :
        IRequestHandler<SetDisplayModeCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// Only this model's UseNonAWIControlInstrument flag is used, as the second input to the
        /// display mode change.
        /// </summary>
        private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;

        public SetDisplayModeCommandHandler(
            ICertificateRepository certificateRepository,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));

            _methodSelectionRepository = methodSelectionReadModelRepository ??
                                         throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetDisplayModeCommand request, 
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The model is awaited before the certificate chain starts, and its value is read
            // directly rather than through a Result, so this step cannot end the chain early.
            var methodSelection = await _methodSelectionRepository.GetTestMethodsReadModelAsync(cancellationToken)
                .ConfigureAwait(false);

            // Each Check runs only while the result is a success and turns a failed step into the
            // overall failure, so a rejected mode skips the save. AsUnit then drops the
            // certificate, and the caller sees just success or the validation state.
            return await _certificateRepository.GetAsync(cancellationToken)
                .Check(cert => cert.SetDisplayMode(request.DisplayMode, methodSelection.UseNonAWIControlInstrument))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>()
                .ConfigureAwait(false);
        }
    }
}
