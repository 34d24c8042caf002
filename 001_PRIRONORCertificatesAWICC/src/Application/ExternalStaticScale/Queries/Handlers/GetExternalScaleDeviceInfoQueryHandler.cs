/*
 * Answers the device-info query for the external scale and also places that scale in the temporary
 * entity repository for later commands. Handle reads the stored scale, or builds a new one through
 * the factory when none exists, and adds it to the temporary repository. It then combines the
 * scale's manufacturer, serial number, calibration date and readability with the mass unit of the
 * AWICC device. The unit in the response therefore comes from the device, not from the scale.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.Handlers
{
    using Domain.TestsData.Static;
    using DDD.Core;
    using DDD.Core.Infrastructure;
    using MediatR;
    using Repositories;
    using Shared.Repositories;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class GetExternalScaleDeviceInfoQueryHandler : IRequestHandler<GetExternalScaleDeviceInfoQuery, ExternalScaleDeviceInfo>
    {
        private readonly IUoWManager _uowManager;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IEntityRepository<ExternalScaleModel> _scaleRepository;
        private readonly IStaticTestsRepository _staticTestsRepository;
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly IExternalScaleFactory _externalScaleFactory;


        public GetExternalScaleDeviceInfoQueryHandler(IUoWManager uowManager, IAwiccDeviceRepository awiccDeviceRepository, IEntityRepository<ExternalScaleModel> scaleRepository, IStaticTestsRepository staticTestsRepository, IAnyEventDispatcherFactory domainEventDispatcherFactory, IExternalScaleFactory externalScaleFactory)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
            _scaleRepository = scaleRepository ?? throw new ArgumentNullException(nameof(scaleRepository));
            _staticTestsRepository = staticTestsRepository ?? throw new ArgumentNullException(nameof(staticTestsRepository));
            _domainEventDispatcherFactory = domainEventDispatcherFactory ?? throw new ArgumentNullException(nameof(domainEventDispatcherFactory));
            _externalScaleFactory = externalScaleFactory ?? throw new ArgumentNullException(nameof(externalScaleFactory));
        }


        // ------------------- INTERFACE MEMBERS -------------------

        #region IRequestHandler<GetExternalScaleDeviceInfoQuery,ExternalScaleDeviceInfo> Members

        public async Task<ExternalScaleDeviceInfo> Handle(GetExternalScaleDeviceInfoQuery request, CancellationToken cancellationToken)
        {
            using (var uow = _uowManager.CreateUnitOfWork())
            {
                //1: Retrieve the temporary external scale
                var scale = await _staticTestsRepository.GetExternalScale(cancellationToken).ConfigureAwait(true);
                // A new scale is created only when none is stored; an existing scale is used as it
                // is.
                if (scale is null)
                {
                    //2: Create a temporary external scale entity
                    var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
                    // Events are muted while the factory builds the scale, so anything the factory
                    // raises through this dispatcher is suppressed.
                    dispatcher.SuppressEvents = true;
                    try
                    {
                        scale = _externalScaleFactory.CreateExternalScale(dispatcher);
                    }
                    finally
                    {
                        // Resetting the flag in finally keeps the dispatcher from staying muted if
                        // CreateExternalScale throws.
                        dispatcher.SuppressEvents = false;
                    }
                }
                // This runs for both a loaded scale and a newly built one, so the temporary
                // repository holds the same scale that the response describes.
                await _scaleRepository.AddToRepository(scale, cancellationToken).ConfigureAwait(true);

                var awiccDevice = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

                var response = new ExternalScaleDeviceInfo
                {
                    Manufacturer = scale.Manufacturer,
                    SerialNumber = scale.SerialNumber,
                    LastCalibrationDate = scale.LastCalibrationDate,
                    Readability = scale.Readability,
                    UnitOfMeasure = awiccDevice.UnitsOfMeasure.Mass,
                    // Heaviest load is not set up at this moment
                };
                return response;

            }
        }

        #endregion

    }
}
