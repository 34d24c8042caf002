/*
 * Answers the repeatability configuration query by reading the device inside a unit of work and
 * pairing its mass unit with fixed indication limits. The unit of work is created before the
 * repository call and disposed when Handle returns. No AcceptChanges call is made here.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.General;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection.Handlers
{
    public class GetExternalScaleRepeatabilityTestConfigurationQueryHandler : IRequestHandler<GetExternalScaleRepeatabilityTestConfigurationQuery, ExternalScaleRepeatabilityTestConfiguration>
	{
		private readonly IUoWManager _uowManager;
		private readonly IAwiccDeviceRepository _awiccDeviceRepository;
		public GetExternalScaleRepeatabilityTestConfigurationQueryHandler(IUoWManager uowManager, IAwiccDeviceRepository awiccDeviceRepository)
		{
			_uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
			_awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
		}
        public async Task<ExternalScaleRepeatabilityTestConfiguration> Handle(GetExternalScaleRepeatabilityTestConfigurationQuery request, CancellationToken cancellationToken)
        {
			using var uow = _uowManager.CreateUnitOfWork();

			// Only the device's mass unit is used from the loaded device.
			var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

			// The limits are fixed at 6 to 10 indications whatever the device, and TestLoadRange
			// is always null, so consumers must cope with a missing range.
			return new ExternalScaleRepeatabilityTestConfiguration
			{
				UnitOfMeasure = device.UnitsOfMeasure.Mass,
				TestLoadRange = null,
				MinIndicationCount = 6,
				MaxIndicationCount = 10
			};
		}
    }
}
