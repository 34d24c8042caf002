/*
 * Handles SetCalibrationInfoCommand by loading the current certificate from the repository and
 * giving it a new CalibrationInfoModel built from the command's next calibration date and remarks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands.Handlers
{
    public class SetCalibrationInfoCommandHandler : AsyncRequestHandler<SetCalibrationInfoCommand>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IMachineTimeProvider _machineTimeProvider;
        
        public SetCalibrationInfoCommandHandler(ICertificateRepository certificateRepository, IMachineTimeProvider machineTimeProvider)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }
        
        protected override async Task Handle(SetCalibrationInfoCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            
            var certificate = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            // The machine time provider is passed into the model along with the remarks and the
            // optional date; the command itself carries no timestamp.
            certificate.SetCalibrationNotes(new CalibrationInfoModel(request.NextCalibrationDate, request.Remarks, _machineTimeProvider));
        }
    }
}
