/*
 * Validates and holds setup data for a sensitivity test whose source is neither Import nor Manual,
 * with one point checked against the device's maximum capacity. Import is refused because imports
 * use a separate setup type, and Manual because manual tests have no setup.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup.Impl
{
	public class SensitivityTestSetupInfo : ISensitivityTestSetupInfo
	{
		public Guid Id { get; }
		public TestType Type { get; }
		public TestSource Source { get; }
		public ILinearityTestSetupPointInfo Point { get; }

		internal SensitivityTestSetupInfo(Guid id, TestSource source, LinearityTestSetupPointInfo point, IWeighingDeviceRepository deviceRepository)
		{
			// Argument and source checks run before the device lookup, so bad input never reaches
			// the repository.
			if (id == Guid.Empty) throw new DomainModelException("Id cannot be empty");
			if (point == null) throw new ArgumentNullException(nameof(point));
			if (deviceRepository == null) throw new ArgumentNullException(nameof(deviceRepository));
			if (source == TestSource.Import)
				throw new DomainModelException("Incorrect type used for import source");
			if (source == TestSource.Manual)
				throw new DomainModelException("Manual source does not have setup");

			var deviceModel = deviceRepository.GetDeviceModel().GetAwaiter().GetResult();
			// Unlike the imported setup, a load of exactly 0 is rejected here.
			if (point.Load <= 0)
				throw new DomainValidationException($"Sensitivity point of {point.Load} value is below allowable values");

			// A null tare counts as 0; on a device with capacity 100, load 60 with tare 40 passes,
			// while tare 41 throws.
			if (point.Load + point.Tare.GetValueOrDefault() > deviceModel.GetDeviceMaxCapacity())
				throw new DomainValidationException($"Sensitivity point of {point.Load} value with tare {point.Tare} is above allowable values");

			Id = id;
			Type = TestType.Sensitivity;
			Source = source;

			Point = point;
		}
	}
}
