/*
 * Copies the calibration date, manufacturer, readability and serial number from the command onto
 * the external scale entity. It then hands that scale to the static tests of the AWICC model and
 * commits both changes with a single AcceptChanges. The scale is fully updated before
 * SetExternalScale is called, so the static tests receive the new values rather than the old ones.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.Handlers
{
    public class SetExternalScaleDeviceInfoCommandHandler : AsyncRequestHandler<SetExternalScaleDeviceInfoCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IEntityRepository<ExternalScaleModel> _entityRepository;
        private readonly IAwiccRepository _awiccRepository;

        public SetExternalScaleDeviceInfoCommandHandler(
            IUoWManager uowManager,
            IEntityRepository<ExternalScaleModel> entityRepository,
            IAwiccRepository awiccRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _entityRepository = entityRepository ?? throw new ArgumentNullException(nameof(entityRepository));
            _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));
        }

        protected override async Task Handle(SetExternalScaleDeviceInfoCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using var uow = _uowManager.CreateUnitOfWork();

            var scale = await _entityRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);
            scale.LastCalibrationDate = request.LastCalibrationDate;
            scale.Manufacturer = request.Manufacturer;
            // Readability goes through the async SetReadability, while the other three fields are
            // plain assignments. If SetReadability throws, the serial number, the hand-over to the
            // static tests and AcceptChanges are all skipped.
            await scale.SetReadability(request.Readability, cancellationToken).ConfigureAwait(true);
            scale.SerialNumber = request.SerialNumber;

            var awiccModel = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
            // The same scale instance just edited is passed in, so the static tests are linked to
            // the updated device info.
            await awiccModel.Tests.StaticTests.SetExternalScale(scale, cancellationToken).ConfigureAwait(true);

            // One commit covers both the scale edits and the AWICC model change.
            await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
        }
    }
}
