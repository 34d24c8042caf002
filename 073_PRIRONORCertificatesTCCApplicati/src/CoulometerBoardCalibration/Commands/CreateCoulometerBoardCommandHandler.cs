/*
 * Creates a new coulometer board calibration for the requested id and stores it in two places. The
 * aggregate's Create factory returns a Result. On success, the aggregate is saved through the
 * repository and then pushed into temporary storage, in that order, and the handler reports only
 * success or the validation state. If Create fails, neither store is touched.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Services;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands
{
    public sealed class CreateCoulometerBoardCommandHandler : IRequestHandler<CreateCoulometerBoardCalibrationCommand, Result<MediatR.Unit, IValidationState>>
    {
        private readonly ICoulometerBoardCalibrationRepository repository;
        /// <summary>
        /// The calculation service, specification factory and rounding service are not used by the
        /// handler itself; they are only handed on to the aggregate factory.
        /// </summary>
        private readonly ICoulometerBoardCalibrationMeasurementsCalculationService calculationService;
        private readonly ISpecificationFactory specificationFactory;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;
        private readonly IRoundingService _roundingService;

        public CreateCoulometerBoardCommandHandler(ICoulometerBoardCalibrationRepository repository,
            ICoulometerBoardCalibrationMeasurementsCalculationService calculationService, ISpecificationFactory specificationFactory,
            ITemporaryStorageUpdateService temporaryStorage, IRoundingService roundingService)
        {
            // Each dependency is passed through ThrowIfNull before it is kept in its field.
            this.repository = repository.ThrowIfNull(nameof(repository));
            this.calculationService = calculationService.ThrowIfNull(nameof(calculationService));
            this.specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
            _roundingService = roundingService.ThrowIfNull(nameof(roundingService));
        }

        /// <summary>
        /// Nothing is awaited here; the returned task completes when the chained Tap steps have
        /// finished.
        /// </summary>
        public Task<Result<MediatR.Unit, IValidationState>> Handle(CreateCoulometerBoardCalibrationCommand request, CancellationToken cancellationToken)
        {
            // Create runs synchronously, and Task.FromResult lifts its Result into a task so the
            // asynchronous Tap steps can be chained. Each Tap runs only while the result is still
            // a success.
            return Task.FromResult(CoulometerBoardCalibrationAggregate.Create(request.Id, calculationService,
                specificationFactory, _roundingService))
                .Tap((CoulometerBoardCalibrationAggregate a) => repository.AddOrUpdateAsync(a, cancellationToken)) // Store the board calibration to DB
                .Tap((buretteDriveAgg) => _temporaryStorage.UpdateStorage(buretteDriveAgg, cancellationToken))       //Save the calibration in the storage so that they read persisted data always
                .AsUnit();
        }
    }
}
