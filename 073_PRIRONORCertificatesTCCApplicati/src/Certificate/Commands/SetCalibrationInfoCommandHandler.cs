/*
 * Records calibration info on the certificate. It loads the certificate aggregate and the test
 * progress aggregate, builds a calibration info candidate from the command and the machine clock,
 * and applies it to the certificate. Both levels use Check, so the certificate aggregate travels
 * on while any failed load or rejected candidate becomes the result. Only after success is the
 * updated certificate passed to the temporary storage service, and the outcome is reduced to Unit.
 */
#region

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;

#endregion

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands
{
    public class SetCalibrationInfoCommandHandler : IRequestHandler<SetCalibrationInfoCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certRepository;
        private readonly ITestProgressRepository _testProgressRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;
        private readonly IMachineTimeProvider _machineTimeProvider;

        public SetCalibrationInfoCommandHandler(ICertificateRepository certRepository, ITestProgressRepository testProgressRepository, ITemporaryStorageUpdateService temporaryStorageService, IMachineTimeProvider machineTimeProvider)
        {
            _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
            _testProgressRepository = testProgressRepository ?? throw new ArgumentNullException(nameof(testProgressRepository));
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetCalibrationInfoCommand request, CancellationToken cancellationToken) 
        {
            return await _certRepository.GetAsync(cancellationToken)
                .Check(certAgg => _testProgressRepository.GetAsync(cancellationToken)
                .Check(testProgressAgg =>
                {
                    var candidate = new CalibrationInfoCandidate 
                    { 
                        NextCertificationDate = request.NextCertificationDate, 
                        IssuedDate = _machineTimeProvider.GetCurrentDateTime(), 
                        Remarks = request.Remarks,
                        DeviceCalibrationInfo = new ValueCollection<DeviceCalibrationInfoCandidate>(request.DeviceSummaries.Select(x => 
                                                                    new DeviceCalibrationInfoCandidate 
                                                                    { 
                                                                        ComponentId = x.ComponentId, 
                                                                        AsFoundCertificationDate = x.AsFound.CertificationDate.Value, 
                                                                        AsLeftCertificationDate = x.AsLeft.CertificationDate.Value
                                                                    }).ToList())
                        };

                    // The result of SetCalibrationInfo decides whether the chain continues to the
                    // storage update.
                    return certAgg.SetCalibrationInfo(candidate);
                }))
                .Tap(async certAgg => { await _temporaryStorageService.UpdateStorage(certAgg, cancellationToken).ConfigureAwait(false); })
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
