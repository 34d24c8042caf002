/*
 * Validates one eccentricity test point against the weighing device and the platform geometry. It
 * loads the device model from the repository, then chains fluent requirements on the test load,
 * tolerance, receptor, shape, reading count and first reading. The values those chains return are
 * discarded, and the method ends by returning Pure().
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
	public class EccentricityTestPointModelValidator : IModelValidator<Eccentricity.EccentricityTestPointModel>
	{
		/// <summary>
		/// Expected tolerance is the rounded test load times this factor: a load of 2000 gives 2000
		/// × 0.0005 = 1.
		/// </summary>
		private const decimal EccentricityToleranceMultiplier = 0.0005M;
		private readonly IWeighingDeviceRepository _deviceRepository;

		public EccentricityTestPointModelValidator(IWeighingDeviceRepository deviceRepository)
		{
			_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
		}

		public async System.Threading.Tasks.Task<Result<Unit, IValidationState>>
			Validate(Eccentricity.EccentricityTestPointModel entity, System.Threading.CancellationToken cancellationToken)
		{
			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}

			// The device is fetched on every call because the load limit depends on its maximum
			// capacity.
			var device = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);

			// The load must lie in the range (0, max capacity], so a zero load or one above
			// capacity fails.
			entity.TestLoad.AutoRequireArgument()
				.NotNull().Must(x =>
						x.TestLoadValue > 0
						&& x.TestLoadValue <= device.GetDeviceMaxCapacity(),
					"Eccentricity test point must be greater than 0 and lower or equal to maximum device capacity");

			// The tolerance's original value must equal the computed product exactly; no margin is
			// allowed.
			entity.Tolerance.OriginalValue.RequireArgument(nameof(entity.Tolerance))
				.EqualTo(entity.TestLoad.TestLoadValue.RoundedValue * EccentricityToleranceMultiplier);

			entity.Receptor.RequireArgument(nameof(entity.Receptor))
				.NotIn(Position.None);

			entity.Shape.RequireArgument(nameof(entity.Shape))
				.NotIn(PlatformShape.None);

			// Platform.None is already rejected above, and any other unmapped shape throws here
			// rather than yielding a count.
			var expReadingCount = entity.Shape switch
			{
				PlatformShape.Round => 5,
				PlatformShape.Rectangular => 5,
				PlatformShape.Triangular => 4,
				PlatformShape.Long => 3,
				_ => throw new DomainValidationException($"Incorrect platform shape {entity.Shape}")
			};

			entity.ReadingCollection.Count.RequireArgument(nameof(entity.ReadingCollection))
				.EqualTo(expReadingCount);

			// The first reading is found by an id built from the point id and index 1, and it must
			// carry no deviation value.
			entity.ReadingCollection[TestReadingId.Create(entity.PointId, 1).Value].Deviation.RequireArgument("deviation")
				.Must(x => !x.HasValue,
					"First eccentricity reading has no deviation");


			return ValidationStateBuilder.Pure();
		}
	}
}
